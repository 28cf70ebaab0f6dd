/*
 * Plays each math game, the splash and the settings panels through the start's commands, and
 * checks the pages, the logged sounds and the stored options. Each test launches with Start,
 * passing "--free" or "--splash" to pick the build, and Play reaches the game menu. Winning a game
 * appends its number to the reward index: 0 for addition, 1 largest, 2 smallest, 3 counting and 4
 * subtraction.
 */
using System;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.SplashScreen;
using math.Scripts.Pages.FindMax;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Application = math.Scripts.Application;

namespace Math.Tests
{
    /// <summary>The jobs played on the start's scene through its commands, as a person would.</summary>
    public class StartTests : StartTest
    {
        [Fact]
        public void Boot_ShowsTheMainMenu_WithTheShippedAnalyticsKey_AndTheFreeBuildChecksForTheFullOne()
        {
            // The analytics session starts with the shipped key during boot, before any tap.
            var scene = Start();
            Assert.Same(scene.Menu, Page);
            Assert.False(EntryPointBase.Loading.activeSelf);
            Assert.Contains("Analytics: start session MAFULL00000000000001", EngineHost.Log);
            Assert.False(scene.Menu.ButtonBuyFullVersion.activeSelf);

            // This is a second launch in the same test, as a new process, this time with the free
            // build.
            scene = Start("--free");
            Assert.Same(scene.Menu, Page);
            Assert.Contains("Analytics: start session MAFREE00000000000001", EngineHost.Log);
            // The free build asks the platform whether the full app is installed, and the log
            // records that call.
            Assert.Contains(EngineHost.Log, l => l.EndsWith("isInstalled(com.example.math.full)"));
            // The device has no full app installed: no check-for-full pop-up.
            Assert.Empty(Page.PopUps);
            Assert.True(scene.Menu.ButtonBuyFullVersion.activeSelf);
            Assert.False(EngineHost.QuitRequested);
        }

        [Fact]
        public void GameMenu_OpensFromPlay_AndHomeGoesBack()
        {
            var scene = Start();
            Play();
            Assert.Same(scene.GameMenu, Page);
            Run("tap Home");
            Assert.Same(scene.Menu, Page);
        }

        [Fact]
        public void Addition_TheTreeDropsItsApples_AndFiveRightAnswersWin()
        {
            var scene = Start();
            Play();
            Run("tap Addition");
            Assert.Contains("Sound: addapples", EngineHost.Log);
            // The first FormulaPart1 items are the apples the tree holds. They stay kinematic,
            // hanging, until the tree is tapped and physics drops them.
            var apples = scene.Addition.Items.Take(scene.Addition.MathGameTasksManager.FormulaPart1).ToList();
            Assert.All(apples, a => Assert.True(a.GetComponent<Rigidbody2D>().isKinematic));
            Run("tap AppleTree");
            Assert.All(apples, a => Assert.False(a.GetComponent<Rigidbody2D>().isKinematic));

            Win(5);
            // Play chose theme 1 and addition is game 0, hence "1;0;".
            Assert.Equal("1;0;", Application.AppOptions.CurrentRewardIndex);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Subtraction_BitesTheTakenApples_AWrongAnswerKeepsTheRound_AndFiveRightAnswersWin()
        {
            var scene = Start();
            Play();
            Run("tap Subtraction");
            var page = scene.Subtraction;
            // One apple is drawn bitten for each unit taken away, which is FormulaPart2.
            Assert.Equal(page.MathGameTasksManager.FormulaPart2, page.ItemsSprites.Count(s => s.spriteName == "Apple_iEated"));
            // This taps any answer but the right one. The round stays, so Win still needs five
            // right answers.
            Run("tap " + page.AnswerSet.Answers.First(a => a.Text.text != MathGameTasksManager.CorrectAnswer.ToString()).Text.text);
            Assert.Contains("Sound: incorrect1", EngineHost.Log);

            Win(5);
            Assert.Equal("1;4;", Application.AppOptions.CurrentRewardIndex);
        }

        [Fact]
        public void Counting_AFlowerSaysItsNumber_AndFiveRightAnswersWin()
        {
            var scene = Start();
            Play();
            Run("tap Counting");
            // One flower is drawn for each unit of the right answer.
            Assert.Equal(MathGameTasksManager.CorrectAnswer, scene.Counting.Items.Count);
            // Distinct answers, none below zero, the right one among them.
            var answers = scene.Counting.AnswerSet.Answers.Select(a => int.Parse(a.Text.text)).ToList();
            Assert.Equal(3, answers.Distinct().Count(n => n >= 0));
            Assert.Contains(MathGameTasksManager.CorrectAnswer, answers);
            // Tapping the flower numbered by the count plays the sound named for that number.
            Run("tap Flower" + scene.Counting.Items.Count);
            Assert.Contains("Sound: en_" + scene.Counting.Items.Count, EngineHost.Log);

            Win(5);
            Assert.Equal("1;3;", Application.AppOptions.CurrentRewardIndex);
        }

        [Fact]
        public void FindLargestAndSmallest_FourRightBalloonsAfterTheAssignmentWin()
        {
            foreach (var game in new[] { "Largest", "Smallest" })
            {
                // Each game gets its own launch, and the second game's index holds no trace of the
                // first game's win.
                var scene = Start();
                Play();
                Run("tap " + game);
                // The wait lets the assignment play before any balloon is tapped.
                Run("wait 3");
                for (var round = 0; round < 4; round++)
                {
                    var numbers = scene.FindMaxMin.BalloonsContainer.GetComponentsInChildren<Balloon>().Select(b => int.Parse(b.Label.text)).ToList();
                    // The tap names the number shown on the right balloon.
                    Run("tap " + (game == "Largest" ? numbers.Max() : numbers.Min()));
                }
                Assert.Equal(game == "Largest" ? "1;1;" : "1;2;", Application.AppOptions.CurrentRewardIndex);
                // No incorrect sound plays in either game, because every tap was right.
                Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Sound: incorrect"));
            }
        }

        [Fact]
        public void Balloons_ASettingsChangeRestartsTheScore_AndEmptiesTheProgressBar()
        {
            var scene = Start();
            Play();
            Run("tap Largest", "wait 3");
            for (var round = 0; round < 2; round++)
                Run("tap " + scene.FindMaxMin.BalloonsContainer.GetComponentsInChildren<Balloon>().Max(b => int.Parse(b.Label.text)));
            // Two right rounds light three stars, since the first star is lit from the start.
            Assert.Contains("star x3", Run("screen"));
            // The new setting gives five stars, all of them empty, because the score restarts.
            Assert.Contains("star_empty x5", Run("hold Settings", "tap 4", "tap DoneButton", "wait 1"));
        }

        [Fact]
        public void Splash_ShowsOverTheLoadingPage_ThenTheMainMenu()
        {
            var scene = Start("--splash");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<SplashScreenPage>());
            Assert.True(EntryPointBase.Loading.activeSelf);
            Run("wait 3");
            Assert.Null(UnityEngine.Object.FindObjectOfType<SplashScreenPage>());
            Assert.False(EntryPointBase.Loading.activeSelf);
            Assert.Same(scene.Menu, Page);
        }

        [Fact]
        public void Settings_OfEachGame_StoreTheChoiceOnDone()
        {
            var scene = Start();
            Play();
            // Each entry is a game button and a range label, split at ':', and both are tapped by
            // their text.
            foreach (var choice in new[] { "Addition:0 - 5", "Subtraction:0 - 20", "Counting:5 - 10", "Largest:1 - 99" })
            {
                Run("tap " + choice.Split(':')[0]);
                Run("hold Settings");
                Run("tap " + choice.Split(':')[1]);
                if (choice.StartsWith("Largest"))
                    Run("tap 4");
                Run("tap DoneButton");
                // Back returns to the game menu for the next game.
                Run("back");
            }
            Assert.Same(scene.GameMenu, Page);
            Assert.Equal(EnumAdditionRange.From0To5, Application.AppOptions.AdditionRange);
            Assert.Equal(EnumSubtractionRange.From0To20, Application.AppOptions.SubtractionRange);
            Assert.Equal(EnumCountingRange.From5To10, Application.AppOptions.CountningRange);
            Assert.Equal(EnumCompareRange.From1To99, Application.AppOptions.CompareRange);
            Assert.Equal(EnumCountBalloons.Balloons4, Application.AppOptions.CountBalloons);

            // The title closes the panel without storing.
            Run("tap Counting");
            Run("hold Settings");
            Run("tap 1 - 5");
            Run("tap Numbers");
            Assert.Empty(scene.Counting.PopUps);
            Assert.Equal(EnumCountingRange.From5To10, Application.AppOptions.CountningRange);
        }

        [Fact]
        public void Settings_OfTheFreeBuild_OfferTheFullVersion_AndDoneStoresNothing()
        {
            var scene = Start("--free");
            Play();
            Run("tap Addition");
            Run("hold Settings");
            Assert.NotNull(scene.Addition.GetComponentInChildren<BuyFullPopUp>());
            Run("tap 0 - 10");
            Run("tap DoneButton");
            // Done closes the settings, but the buy-full pop-up stays, and the addition range
            // stays at 0 to 5.
            Assert.Single(scene.Addition.PopUps);
            Assert.Equal(EnumAdditionRange.From0To5, Application.AppOptions.AdditionRange);

            Run("hold BuyFull");
            // Holding the buy button opens the full app's store page, as the log shows, and closes
            // the pop-up.
            Assert.Contains(EngineHost.Log, l => l.EndsWith("openAppInGooglePlay(com.example.math.full)"));
            Assert.Empty(scene.Addition.PopUps);
            Assert.Null(scene.Addition.GetComponentInChildren<BuyFullPopUp>());
            Assert.Empty(EngineHost.Errors);
        }
    }
}
