/*
 * Exercises the task managers that build arithmetic and balloon tasks, checking the formula parts
 * they return against the static CorrectAnswer they publish. The constructor clears PlayerPrefs
 * and puts a fresh full-version Application with fresh options behind EntryPointBase.Current, so
 * no test sees another's saved ranges. Each test then sets the ranges it needs and creates its
 * manager, sometimes switching the build to free first. The random managers are sampled many
 * times. The Modulario managers are given preset tasks instead.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using math.Scripts.Pages;
using math.Scripts.Pages.FindMax;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Application = math.Scripts.Application;

namespace Math.Tests
{
    public class TasksManagersTests : EngineTest
    {
        private readonly GameObject _root;
        private readonly Application _app;

        /// <summary>The scene root and the application object, not started: the task managers read its build and options.</summary>
        public TasksManagersTests()
        {
            // Cleared first so that the OptionsProvider built below starts from no stored values.
            PlayerPrefs.DeleteAll();
            _root = new GameObject("UI Root");
            var appObject = new GameObject("Application");
            appObject.SetActive(false);
            appObject.transform.parent = _root.transform;
            _app = appObject.AddComponent<Application>();
            _app.IsFullVersion = true;
            EntryPointBase.Current = _app;
            Application.AppOptions = new OptionsProvider();
        }

        /// <summary>
        /// ScriptableObject types are created through CreateInstance rather than a constructor.
        /// </summary>
        private static T Create<T>() where T : ScriptableObject
        {
            return ScriptableObject.CreateInstance<T>();
        }

        [Fact]
        public void AdditionTakesBothOperandsFromTheChosenRange()
        {
            Application.AppOptions.AdditionRange = EnumAdditionRange.From0To10;
            var manager = Create<AdditionTaskManager>();
            var seen = new HashSet<int>();
            // Sixty draws yield 120 operands, and together they must cover every value from 0 to
            // 10, so both ends of the range are reachable.
            for (var i = 0; i < 60; i++)
            {
                var parts = manager.GenerateAdditionAnswer();
                Assert.Equal(new List<string> { manager.FormulaPart1.ToString(), "+", manager.FormulaPart2.ToString() }, parts);
                // CorrectAnswer is static on the base class, so whichever manager generated last
                // sets it.
                Assert.Equal(manager.FormulaPart1 + manager.FormulaPart2, MathGameTasksManager.CorrectAnswer);
                seen.Add(manager.FormulaPart1);
                seen.Add(manager.FormulaPart2);
            }
            Assert.Equal(Enumerable.Range(0, 11), seen.OrderBy(n => n));
        }

        [Fact]
        public void TheFreeBuildForcesAndSavesTheSmallestRanges()
        {
            // Set after construction, so the managers below see the free build when they read it.
            _app.IsFullVersion = false;
            Application.AppOptions.AdditionRange = EnumAdditionRange.From0To10;
            Application.AppOptions.CountningRange = EnumCountingRange.From1To10;
            var addition = Create<AdditionTaskManager>();

            for (var i = 0; i < 30; i++)
            {
                addition.GenerateAdditionAnswer();
                Assert.InRange(addition.FormulaPart1, 0, 5);
                Assert.InRange(addition.FormulaPart2, 0, 5);
            }
            // Asked for 1 to 10, the counting manager answers 1 to 5.
            Assert.Equal(EnumCountingRange.From1To5, Create<CountingTaskManager>().GetRange());
            // A provider created after the managers ran reads back the smaller ranges, so the
            // downgrade was stored and not only applied in memory.
            var saved = new OptionsProvider();
            Assert.Equal(EnumAdditionRange.From0To5, saved.AdditionRange);
            Assert.Equal(EnumCountingRange.From1To5, saved.CountningRange);
        }

        [Fact]
        public void SubtractionIsNeverNegative()
        {
            Application.AppOptions.SubtractionRange = EnumSubtractionRange.From0To20;
            var manager = Create<SubstractionTaskManager>();
            for (var i = 0; i < 60; i++)
            {
                var parts = manager.GenerateSubstractionAnswer();
                Assert.Equal("-", parts[1]);
                // The subtrahend lies between 1 and the minuend, so the result is between 0 and
                // 19, for example 20 − 20 = 0.
                Assert.InRange(manager.FormulaPart2, 1, manager.FormulaPart1);
                Assert.InRange(manager.FormulaPart1, 1, 20);
                Assert.Equal(manager.FormulaPart1 - manager.FormulaPart2, MathGameTasksManager.CorrectAnswer);
            }
        }

        [Fact]
        public void ModularioTasksComeInTheirPresetOrder()
        {
            // These managers need no range options: each call takes the first preset task and
            // removes it from Tasks.
            var addition = Create<ModularioAdditionTaskManager>();
            addition.Tasks.Add(new[] { "3", "4" });
            addition.Tasks.Add(new[] { "1", "2" });
            var subtraction = Create<ModularioSubstractionTaskManager>();
            subtraction.Tasks.Add(new[] { "9", "4" });

            Assert.Equal(new List<string> { "3", "+", "4" }, addition.GenerateAdditionAnswer());
            // 3 + 4 = 7, from the first task added.
            Assert.Equal(7, MathGameTasksManager.CorrectAnswer);
            Assert.Equal(new List<string> { "1", "+", "2" }, addition.GenerateAdditionAnswer());
            Assert.Equal(3, MathGameTasksManager.CorrectAnswer);
            Assert.Empty(addition.Tasks);
            Assert.Equal(new List<string> { "9", "-", "4" }, subtraction.GenerateSubstractionAnswer());
            Assert.Equal(5, MathGameTasksManager.CorrectAnswer);
        }

        /// <summary>
        /// A module's answers come from its preset BalloonsTasks and its own FindMaxMinType, while
        /// the random manager follows the caller and the compare range.
        /// </summary>
        [Fact]
        public void FindMaxMinTakesTheGameTypeAndDistinctNumbersBelowTheRange()
        {
            Application.AppOptions.CompareRange = EnumCompareRange.From1To10;
            var manager = Create<FindMaxMinTaskManager>();
            var module = Create<ModularioFindMaxMinTaskManager>();
            module.FindMaxMinType = FindMaxMinType.min;
            module.Tasks = new List<BalloonsTasks> { new BalloonsTasks { BalloonsCount = 3, CorrectAnswer = 2, IncorrectAnswers = new List<int> { 5, 8 } } };

            Assert.Equal(FindMaxMinType.min, manager.GetGameType(FindMaxMinType.min));
            Assert.Equal(FindMaxMinType.max, manager.GetGameType(FindMaxMinType.max));
            // Nine distinct numbers, 1 to 9, with 10 itself never drawn from the From1To10 range.
            Assert.Equal(Enumerable.Range(1, 9), manager.GetBalloonsNumbers(0).OrderBy(n => n));
            // The module ignores the requested type and returns its configured one.
            Assert.Equal(FindMaxMinType.min, module.GetGameType(FindMaxMinType.max));
            Assert.Equal(3, module.GetBalloonsCount(0));
            // The balloon numbers are the correct answer together with the incorrect ones, in any
            // order.
            Assert.Equal(new[] { 2, 5, 8 }, module.GetBalloonsNumbers(0).OrderBy(n => n));
        }

        [Fact]
        public void AModulesHomeButtonSitsInItsCorner()
        {
            var module = Create<ModularioCountingTaskManager>();
            module.HomeButtonPrefab = EngineHost.CreatePrefab("Home");

            // Given no other buttons, only the home button is placed, and it is expected as the
            // root's last child.
            module.SetNavigationButtons(new GameObject[0], _root.scene);
            var home = _root.transform.GetChild(_root.transform.childCount - 1);
            // Offsets of 100 from the left and top edges around a centred origin: on an 800×600
            // screen this is (-300, 200).
            Assert.Equal(new Vector3(100 - Screen.width / 2f, Screen.height / 2f - 100), home.localPosition);
        }
    }
}
