using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using math.Scripts.Pages;
using math.Scripts.Pages.FindMatch;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>
    /// The find-match game: a grid of clouds (Cloud1, Cloud2, ... by their place) hiding pairs of
    /// numbers, a progress bar of stars and a settings panel for the grid's size.
    /// </summary>
    public partial class Scene
    {
        public MemoryPage FindMatch;

        partial void BuildFindMatch()
        {
            FindMatch = Page<MemoryPage>("FindMatch");
            // No tasks of its own: the plain manager hides nothing and reports nothing.
            FindMatch.MathGameTasksManager = ScriptableObject.CreateInstance<MathGameTasksManager>();
            FindMatch.ActivityIndex = 5;
            FindMatch.CloudsContainer = Child(FindMatch.gameObject, "Clouds").transform;
            var cloud = EngineHost.CreatePrefab("Cloud");
            cloud.AddComponent<NamedByPlace>().Prefix = "Cloud";
            FindMatch.CloudPrefab = cloud.AddComponent<Cloud>();
            FindMatch.CloudPrefab.BoxCollider = cloud.AddComponent<BoxCollider>();
            FindMatch.CloudPrefab.Sprite = cloud.AddComponent<UISprite>();
            FindMatch.CloudPrefab.Sprite.spriteName = "cloud";
            FindMatch.CloudPrefab.Label = Label(cloud, "Number", "");
            FindMatch.CloudPrefab.Label.gameObject.SetActive(false);
            FindMatch.SunsContainer = Sprite(FindMatch.gameObject, "Suns", "suns").gameObject;
            FindMatch.SunsContainer.SetActive(false);

            FindMatch.ProgressBar = ProgressBar(FindMatch);

            FindMatch.ButtonBack = Button<UIButtonGoBack>(FindMatch, "Back", "back").gameObject;
            FindMatch.ButtonSettings = Button<UIButtonLockable>(FindMatch, "Settings", "settings");
            FindMatch.ButtonSettings.UseChildLock = true;
            FindMatch.NavigationButtons = new[] { FindMatch.ButtonBack, FindMatch.ButtonSettings.gameObject };
            FindMatch.MemorySettings = SettingsBar<FindMatchSettings>(FindMatch);
            ToRewards(FindMatch);
            NavigateTo(GameMenu, "FindMatch", "find_match", FindMatch);
        }
    }
}
