/*
 * Plays the start scene through buying, start-up notification and back-and-exit flows, and checks
 * the engine log and the pop-ups on the current page. Each test calls Start with option switches
 * to build a scene, sends text commands such as tap, hold, back and away through Run, and then
 * reads Page, the page's PopUps, Logged and EngineHost. The notification test writes a news file
 * into a temporary folder and passes that folder to four launches in a row, so saved state carries
 * from one launch to the next. The back test restarts the scene several times to cover each way of
 * leaving the root.
 */
using System;
using System.IO;
using System.Linq;
using Assets.CyneTec.Unity3D.NGUI.Popup;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    /// <summary>Buying the full version, the start-up and promo notifications, and back and exit, played on the start.</summary>
    public class JobsNotifyTests : StartTest
    {
        [Fact]
        public void BuyFull_FromALockedGalleryItem_OpensTheFullAppsStorePage_AndOnReturnTheModularioBanner()
        {
            // The free edition locks the gallery item, so tapping it leads to the buy page, as the
            // next assert checks.
            var scene = Start("--free");
            Run("tap Rewards");
            Run("tap Mosquito");
            Assert.Same(scene.BuyFull, Page);
            // Holding Buy opens the full edition's store page, and no banner appears while the app
            // is still away.
            Run("hold Buy");
            Assert.True(Logged("openAppInGooglePlay(com.example.math.full)"));
            Assert.Empty(scene.BuyFull.PopUps);

            // 'away' stands for leaving the app and coming back, and only then does exactly one
            // banner appear on the buy page.
            Run("away");
            Assert.StartsWith("Modulario", scene.BuyFull.PopUps.Single().name);
            // Yes opens the promoted app's store page and closes the banner, and the user stays on
            // the buy page.
            Run("tap Yes");
            Assert.True(Logged("openAppInGooglePlay(com.example.modulario.free)"));
            Assert.Empty(scene.BuyFull.PopUps);
            Assert.Same(scene.BuyFull, Page);
        }

        [Fact]
        public void Notifications_Activation_NewsUntilAccepted_AndRateOnTheFourthLaunch()
        {
            // The copy is not activated.
            Start("--activation");
            // The activation switch makes start-up open the promo code dialog straight away.
            Assert.True(Logged("showPromoCodeActivationDialog()"));

            // A fixed temp folder is deleted first, so that launch counts or accepted news from an
            // earlier run cannot change what these four launches see.
            var root = Path.Combine(Path.GetTempPath(), "math-notify-test");
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            // The notification file carries id 7, and its Ok action URL is what the launch-one
            // assert looks for in the log.
            var news = Directory.CreateDirectory(Path.Combine(root, "news", "googlePlayFull", "ma")).FullName;
            File.WriteAllText(Path.Combine(news, "notification.json"), "{ \"id\": \"7\", \"type\": \"text\", \"data\": { \"title\": \"News\", \"text\": \"New game\"," +
                " \"ok_button\": { \"text\": \"Show\", \"action\": \"https://example.com/new\" }, \"cancel_button\": { \"text\": \"No\" } } }");
            // --news is given as a file URI, which is why the path goes through Uri, while --data
            // keeps all four launches on one saved-data folder.
            var options = new[] { "--data", Path.Combine(root, "data"), "--news", new Uri(Path.Combine(root, "news")).AbsoluteUri };
            // Launch 1 shows the news and accepts it, launches 2 and 3 show nothing, and launch 4
            // ends with the rate prompt checked below the loop.
            for (var launch = 1; launch <= 4; launch++)
            {
                Start(options);
                // No pop-up appears before Play, so the start-up notifications wait for the game
                // to begin.
                Assert.Empty(Page.PopUps);
                Play();
                if (launch == 1)
                {
                    Assert.Equal("New game", ((TextPopUp)Page.PopUps.Single()).Message.text);
                    Run("hold Ok");
                    Assert.Contains("OpenURL: https://example.com/new", EngineHost.Log);
                }
                else if (launch < 4)
                    Assert.Empty(Page.PopUps);
            }
            // Page here belongs to the fourth launch.
            Assert.StartsWith("RateUs", Page.PopUps.Single().name);
            Run("tap Yes");
            Assert.True(Logged("openAppInGooglePlay(com.example.math.full)"));
            Assert.Empty(Page.PopUps);
        }

        [Fact]
        public void Back_ClosesThePopUpThenThePages_AndAtTheRootShowsAnExitPromotion_ElseQuits()
        {
            // This switch sets up an exit promotion that has a picture.
            var scene = Start("--promotion");
            Play();
            Run("tap Counting");
            Run("hold Settings");
            // The first back closes the pop-up opened by holding Settings and leaves the Counting
            // page in place.
            Run("back");
            Assert.Same(scene.Counting, Page);
            Assert.Empty(scene.Counting.PopUps);
            Run("back");
            Assert.Same(scene.GameMenu, Page);
            // This back reaches the root menu, and the back after it shows the picture promotion
            // there instead of quitting.
            Run("back");
            Run("back");
            Assert.IsType<ImagePopUp>(scene.Menu.PopUps.Single());
            Run("hold Yes");
            Assert.True(Logged("openAppInGooglePlay(com.example.abc.free)"));
            // Accepting the promotion opens its store page but does not quit, and quitting happens
            // only after 'away'.
            Assert.False(EngineHost.QuitRequested);
            Run("away");
            Assert.True(EngineHost.QuitRequested);

            // A promoted app without a picture: the back action goes on and quits.
            scene = Start("--promotion");
            scene.App.Promos[0] = "modulario";
            Run("back");
            Assert.True(EngineHost.QuitRequested);

            // With this switch the banner is the exit pop-up, and Later goes on to quit.
            scene = Start("--modulario-promo");
            Run("back");
            Assert.StartsWith("Modulario", scene.Menu.PopUps.Single().name);
            Run("tap Later");
            Assert.True(EngineHost.QuitRequested);

            // With no options, back at the root quits at once.
            Start();
            Run("back");
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
