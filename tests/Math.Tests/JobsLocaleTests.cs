/*
 * Plays the app from start-up with StartTest's Start and Run helpers, where Run takes scripted
 * steps such as tap, hold, wait and back and returns the screen text that the assertions search.
 * The tests cover the start-up language and changing it by taps, the child lock on the more-games
 * button, the sound clip each game asks for, and the first-play hand hint on the theme strip.
 * Sounds and opened links are read back from the engine host.
 */
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.NGUI.ChildLock;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Application = math.Scripts.Application;

namespace Math.Tests
{
    /// <summary>Language, child lock, voice-overs and hand hints, played on the start's scene.</summary>
    public class JobsLocaleTests : StartTest
    {
        [Fact]
        public void Language_TheFirstRunTakesTheSystemLanguage_AFlagSwitchesTheLocalizers_AndTheSettingsTitlesFollow()
        {
            // A first run takes the language given by --lang: German is kept, while Thai ends as
            // English.
            var scene = Start("--lang", "German");
            Assert.Equal("German", Application.AppOptions.AppLanguage);
            Assert.Contains("title_german", Run("screen"));
            Start("--lang", "Thai");
            Assert.Equal("English", Application.AppOptions.AppLanguage);

            scene = Start();
            // A plain start, then French chosen by taps: the child lock text turns French, and
            // after the games French shows in the localizer, the saved options and the settings
            // titles.
            Assert.Contains("child_lock_french", Run("tap Languages", "tap French", "tap Close", "hold MoreGames 1"));
            var screen = Run("wait 3", "tap Play", "wait 2", "tap Theme1", "tap Counting", "hold Settings");
            Assert.Equal("French", scene.App.AppLocalizer.SelectedLanguage);
            Assert.Equal("French", Application.AppOptions.AppLanguage);
            Assert.Contains("title_french", screen);
            Assert.Contains("\"Nombres\"", screen);
            // The voice-overs are reloaded from the inspector's folder, which no localizer changes.
            Assert.Equal("Default", Application.AppOptions.NumbersLanguage);
            Assert.Contains("Sound: countflowers", EngineHost.Log);
        }

        [Fact]
        public void ChildLock_ATapShowsTheBalloon_OnlyAFullHoldFires()
        {
            var scene = Start();
            // The button gets a scale other than 1 so the test can see that the balloon's zoom
            // gives it back.
            scene.Menu.ButtonMoreGames.transform.localScale = Vector3.one * 0.8f;
            Run("tap MoreGames");
            Assert.NotNull(scene.Menu.ButtonMoreGames.GetComponentInChildren<UIChildLockBannerBalloon>());
            Assert.Empty(EngineHost.OpenedUrls);
            // Tapped again while the balloon shows: it zooms again, and when it hides the button has its own scale.
            Run("tap MoreGames", "wait 3");
            Assert.Null(scene.Menu.ButtonMoreGames.GetComponentInChildren<UIChildLockBannerBalloon>());
            Assert.Equal(0.8f, scene.Menu.ButtonMoreGames.transform.localScale.x);
            // A hold of 1.5 s is still too short to open the link; the default hold of the next
            // step opens one.
            Run("hold MoreGames 1.5");
            Assert.Empty(EngineHost.OpenedUrls);
            Run("hold MoreGames");
            Assert.Single(EngineHost.OpenedUrls);
        }

        [Fact]
        public void VoiceOvers_EachGameAsksForItsClips_AndThePraiseCycles()
        {
            Start();
            Run("tap Play", "wait 2", "tap Theme1");
            foreach (var game in new[] { "Addition", "Counting", "Largest", "Smallest", "Subtraction", "FindMatch" })
                Run("tap " + game, "wait 3", "back");
            Run("tap FindMatch", "tap Cloud1", "back", "tap Counting");
            Win(2);
            // Clips in the order they were asked for; the two wins at the end give correct1 then
            // correct2, the praise cycling.
            Assert.Equal(new[] { "addapples", "countflowers", "findlargest", "findsmallest", "bite_into_apple", "findsolution", "findmatch",
                "findmatch", "drip", "countflowers", "correct1", "correct2" }, EngineHost.Log.Where(l => l.StartsWith("Sound: ")).Select(l => l.Substring(7)));
        }

        [Fact]
        public void HandHints_OnFirstPlayTheFirstThemeIsHinted_TwoSecondsAfterTheStripSettles()
        {
            var scene = Start();
            // The hint is not shown at once after Play; two seconds later the hand appears on the
            // first strip item.
            Assert.DoesNotContain("animations:", Run("tap Play"));
            Assert.Contains("animations: Hand hand_Appears", Run("wait 2"));
            Assert.NotNull(scene.Selection.StripManager.Items[0].GetComponentInChildren<TapHandHint>());
            Run("tap Theme1");
            // Tapping the hinted theme still opens the game menu.
            Assert.Same(scene.GameMenu, EntryPointBase.NavigationController.ActivPage());
        }
    }
}
