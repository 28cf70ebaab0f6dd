using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.MoreGames;
using Example;
using math.Scripts.Pages.FindMax;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Application = math.Scripts.Application;

namespace Math.Tests
{
    /// <summary>The module mode, saved options, resource loading modes and the LeapFrog build, played from the start.</summary>
    public class JobsModesTests : EngineTest, IDisposable
    {
        private readonly string _data = Path.Combine(Path.GetTempPath(), "math-modes-" + Guid.NewGuid());
        private Player _player;

        public JobsModesTests()
        {
            Dispose();
        }

        /// <summary>The apps data is read once per process; the start ships its own and the other tests theirs.</summary>
        public void Dispose()
        {
            ((IList)typeof(AppData).GetField("AllAppsData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            BuildsRelation.AllBuilds.Clear();
            if (Directory.Exists(_data))
                Directory.Delete(_data, true);
        }

        private Scene Start(params string[] options)
        {
            _player = new Player(Options.Parse(options));
            return _player.Scene;
        }

        private void Run(params string[] commands)
        {
            foreach (var command in commands)
                _player.Run(command);
        }

        private static Component Page
        {
            get { return EntryPointBase.NavigationController.ActivPage(); }
        }

        /// <summary>Play; where a fresh install first chooses a puzzle theme, the first one.</summary>
        private void Play(Scene scene)
        {
            Run("tap Play");
            if (Page != scene.GameMenu)
                Run("wait 2", "tap Theme1");
        }

        [Fact]
        public void Module_StartsOnItsGame_WithOnlyHomeAndRepeat_AndReportsTheWinToTheHost()
        {
            var scene = Start("--module", "largest");
            Assert.Same(scene.FindMaxMin, Page);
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
        public void SavedOptions_SettingsCheckMarksAndLanguage_SurviveARestartWithTheSameData()
        {
            Play(Start("--data", _data, "--lang", "French"));
            Run("tap Counting", "hold Settings", "tap 1 - 10", "tap DoneButton");
            for (var i = 0; i < 5; i++)
                Run("tap " + MathGameTasksManager.CorrectAnswer, "wait 1.5");

            var scene = Start("--data", _data);
            Play(scene);
            Assert.True(scene.GameMenu.CheckMarks[3].activeSelf);
            Assert.Equal(EnumCountingRange.From1To10, Application.AppOptions.CountningRange);
            Assert.Equal("French", scene.App.AppLocalizer.SelectedLanguage);
        }

        [Fact]
        public void LoadModes_EachReadsItsOwnData_AndTheGamePlays()
        {
            foreach (var mode in new[] { "Default", "Bytes", "StreamingAssets" })
            {
                var scene = Start("--load", mode);
                Assert.Equal(8, EntryPointBase.Loading.GetComponentsInChildren<UITexture>(true)[0].mainTexture.width);
                if (mode == "Bytes")
                    Assert.Equal(new[] { 16, 32 }, new[] { scene.App.ButtonsMaterial, scene.App.RewardsMaterial }.Select(m => m.mainTexture.width));
                Play(scene);
                Assert.Same(scene.GameMenu, Page);
                Assert.Empty(EngineHost.Errors);
            }
        }

        [Fact]
        public void LeapFrog_StartsOnTheGameMenuWithoutHome_WithItsAnalyticsKey()
        {
            foreach (var build in new[] { "leapfrogFull", "leapfrogFree" })
            {
                var scene = Start("--build", build);
                Assert.Same(scene.GameMenu, Page);
                Assert.False(scene.GameMenu.HomeButton.activeSelf);
                Assert.Contains(EngineHost.Log, l => l.StartsWith("Analytics: start session MALF"));
                Assert.False(EngineHost.QuitRequested);
            }
        }
    }
}
