/*
 * Builds the single page that runs both the find-largest and find-smallest games and hands it to
 * the game menu, along with two prefab builders that the page and its settings use.
 * BuildFindMaxMin creates the page with its task manager, a Balloons container and a balloon
 * prefab. It then adds a progress bar, back and settings buttons, and a settings panel whose
 * balloon-count choice comes from TripleButtonPrefab. ProgressBar is shared: the find-match page
 * builds its bar with it too.
 */
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using math.Scripts.Pages;
using math.Scripts.Pages.FindMax;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>
    /// The find-largest and find-smallest game (one page, the game menu's two buttons pass the
    /// kind): numbered balloons, a progress bar of stars and a settings panel.
    /// </summary>
    public partial class Scene
    {
        public FindMaxMinPage FindMaxMin;

        private void BuildFindMaxMin()
        {
            FindMaxMin = Page<FindMaxMinPage>("FindMaxMin");
            FindMaxMin.MathGameTasksManager = ScriptableObject.CreateInstance<FindMaxMinTaskManager>();
            FindMaxMin.BalloonsContainer = Child(FindMaxMin.gameObject, "Balloons").transform;

            var balloon = EngineHost.CreatePrefab("Balloon");
            // The collider added here is the same BoxCollider later read back for the Balloon; it
            // makes each balloon tappable for the player's tap command.
            balloon.AddComponent<BoxCollider>();
            FindMaxMin.BalloonPrefab = balloon.AddComponent<Balloon>();
            FindMaxMin.BalloonPrefab.BoxCollider = balloon.GetComponent<BoxCollider>();
            FindMaxMin.BalloonPrefab.Sprite = Sprite(balloon, "Sprite", "balloon_1");
            // The label starts with empty text, and the screen listing skips labels whose text is
            // empty, so a balloon's number appears there only after its text is set.
            FindMaxMin.BalloonPrefab.Label = Label(balloon, "Label", "");

            FindMaxMin.ProgressBarController = ProgressBar(FindMaxMin);

            var back = Button<UIButtonGoBack>(FindMaxMin, "Back", "back");
            FindMaxMin.ButtonSettings = Button<UIButtonLockable>(FindMaxMin, "Settings", "settings");
            // The settings button is child-locked, as on the other game pages built in this
            // document.
            FindMaxMin.ButtonSettings.UseChildLock = true;
            FindMaxMin.NavigationButtons = new[] { back.gameObject, FindMaxMin.ButtonSettings.gameObject };
            FindMaxMin.FindMaxMinSettings = SettingsBar<FindMaxMinSettings>(FindMaxMin);
            FindMaxMin.FindMaxMinSettings.TripleButtonSimplePrefab = TripleButtonPrefab();

            // Unlike the other game pages, this one is not wired with NavigateTo; the game menu is
            // given the page itself.
            GameMenu.MinMaxPage = FindMaxMin;
        }

        /// <summary>A progress bar of stars joined by segments that fill as the rounds are won.</summary>
        private static ProgressBar ProgressBar(Component page)
        {
            var bar = Child(page.gameObject, "Progress").AddComponent<ProgressBar>();
            var star = EngineHost.CreatePrefab("Star");
            // The star prefab holds the item's empty and filled sprite names, with its sprite on
            // the prefab itself.
            var item = star.AddComponent<ProgressItem>();
            item.Sprite = star.AddComponent<UISprite>();
            item.EmptySpriteName = "star_empty";
            item.FilledSpriteName = "star";
            var segmentPrefab = EngineHost.CreatePrefab("Segment");
            // A segment has its empty sprite on the prefab and its fill sprite on a sprite named
            // Fill.
            var segment = segmentPrefab.AddComponent<ProgressSegment>();
            segment.Empty = segmentPrefab.AddComponent<UISprite>();
            segment.Empty.spriteName = "segment_empty";
            segment.Fill = Sprite(segmentPrefab, "Fill", "segment");
            bar.ProgressItemPrefab = item;
            bar.ProgressSegmentPrefab = segment;
            return bar;
        }

        /// <summary>Three buttons choosing 2, 3 or 4 balloons; the chosen one shows its pressed sprite.</summary>
        private static GameObject TripleButtonPrefab()
        {
            var prefab = EngineHost.CreatePrefab("TripleButton");
            var triple = prefab.AddComponent<SettingsTripleButtonSimple>();
            triple.ButtonSimple = new UIButtonSimple[3];
            triple.ButtonLabels = new UILabel[3];
            // For i = 0, 1 and 2, the buttons are named Balloons2, Balloons3 and Balloons4 and
            // labelled "2", "3" and "4", matching the choice of 2, 3 or 4 balloons.
            for (var i = 0; i < 3; i++)
            {
                triple.ButtonSimple[i] = Button<UIButtonSimple>(prefab, "Balloons" + (i + 2), "count_button");
                triple.ButtonSimple[i].gameObject.AddComponent<UIImageButtonSimple>();
                triple.ButtonLabels[i] = Label(triple.ButtonSimple[i].gameObject, "Label", (i + 2).ToString());
            }
            return prefab;
        }
    }
}
