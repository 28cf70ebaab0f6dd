/*
 * Starts the app with command-line options and plays it through StartTest's helpers: module mode
 * for single games, options saved to a data folder and read back on a second start, the Default,
 * Bytes and StreamingAssets resource loading modes, and the two LeapFrog builds. Assertions read
 * the current page, button states and the host's log, errors and quit flag. Each test instance
 * owns a fresh temporary data folder, which Dispose deletes after the base cleanup.
 */
using System;
using System.IO;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Example;
using math.Scripts.Pages.FindMax;
using math.Scripts.Pages.Settings;
using NGUI.Scripts.UI;
using UnityEngine.Hosting;
using Xunit;
using Application = math.Scripts.Application;

namespace Math.Tests
{
    /// <summary>The module mode, saved options, resource loading modes and the LeapFrog build, played from the start.</summary>
    public class JobsModesTests : StartTest
    {
        /// <summary>
        /// A new Guid per instance keeps test runs from sharing saved options.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "math-modes-" + Guid.NewGuid());

        public override void Dispose()
        {
            base.Dispose();
            if (Directory.Exists(_data))
                Directory.Delete(_data, true);
        }

        [Fact]
        public void Module_StartsOnItsGame_WithOnlyHomeAndRepeat_AndReportsTheWinToTheHost()
        {
            var scene = Start("--module", "largest");
            Assert.Same(scene.FindMaxMin, Page);
            // Every navigation button of the game is hidden in module mode.
            Assert.All(scene.FindMaxMin.NavigationButtons, b => Assert.False(b.activeSelf));
            Run("wait 3", "tap Repeat");
            Assert.Equal(2, EngineHost.Log.Count(l => l == "Sound: findlargest"));
            for (var round = 0; round < 4; round++)
                Run("tap " + scene.FindMaxMin.BalloonsContainer.GetComponentsInChildren<Balloon>().Max(b => int.Parse(b.Label.text)));
            Assert.Contains("Modulario: CompleteExercise ModularioFindMaxMinTaskManager", EngineHost.Log);
            Run("tap Home");
            Assert.Contains("Modulario: Home", EngineHost.Log);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Module_TheFindSolutionGamesRepeatTheirAssignment_AndAnUnknownGameGetsTheUsage()
        {
            Start("--module", "counting");
            Run("tap Repeat");
            Assert.Equal(2, EngineHost.Log.Count(l => l == "Sound: countflowers"));
            // An unknown module name makes Main return 2.
            Assert.Equal(2, Program.Main(new[] { "--module", "chess" }));
        }

        [Fact]
        public void SavedOptions_SettingsCheckMarksAndLanguage_SurviveARestartWithTheSameData()
        {
            Start("--data", _data, "--lang", "French");
            Play();
            // Picks the 1 - 10 range in the counting settings; after the restart the fourth check
            // mark is active and the range is From1To10.
            Run("tap Counting", "hold Settings", "tap 1 - 10", "tap DoneButton");
            Win(5);

            var scene = Start("--data", _data);
            Play();
            Assert.True(scene.GameMenu.CheckMarks[3].activeSelf);
            Assert.Equal(EnumCountingRange.From1To10, Application.AppOptions.CountningRange);
            Assert.Equal("French", scene.App.AppLocalizer.SelectedLanguage);
        }

        [Fact]
        public void LoadModes_EachReadsItsOwnData_AndTheGamePlays()
        {
            foreach (var mode in new[] { "Default", "Bytes", "StreamingAssets" })
            {
                var scene = Start("--load", mode, "--promotion");
                // Every mode must load the loading screen's first texture, 8 pixels wide in the
                // test data.
                Assert.Equal(8, EntryPointBase.Loading.GetComponentsInChildren<UITexture>(true)[0].mainTexture.width);
                if (mode == "Bytes")
                    Assert.Equal(new[] { 16, 32 }, new[] { scene.App.ButtonsMaterial, scene.App.RewardsMaterial }.Select(m => m.mainTexture.width));
                Play();
                Assert.Same(scene.GameMenu, Page);
                // Reward progress is set directly before the Rewards page is opened.
                Application.AppOptions.SetRewardProgres(1, "6;0;1;2;3;4;5;", true);
                Run("tap Home", "tap Rewards", "tap Worm");
                Assert.NotNull(scene.Gallery.ImagePreviewUITexture.mainTexture);
                // Backing out to the start and tapping Later requests a quit.
                Run("back", "back", "tap Later");
                Assert.True(EngineHost.QuitRequested);
                Assert.Empty(EngineHost.Errors);
            }
        }

        [Fact]
        public void LeapFrog_StartsOnTheGameMenuWithoutHome_WithItsAnalyticsKey()
        {
            foreach (var build in new[] { "leapfrogFull", "leapfrogFree" })
            {
                // The free build gets --free and the full one --full.
                var scene = Start("--build", build, build == "leapfrogFree" ? "--free" : "--full");
                Assert.Same(scene.GameMenu, Page);
                Assert.False(scene.GameMenu.HomeButton.activeSelf);
                // Both builds open a session with an analytics key beginning MALF and do not quit.
                Assert.Contains(EngineHost.Log, l => l.StartsWith("Analytics: start session MALF"));
                Assert.False(EngineHost.QuitRequested);
            }
        }
    }
}
