using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using math.Scripts.Pages;
using math.Scripts.Pages.FindSolution;
using math.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Application = math.Scripts.Application;

namespace Math.Tests
{
    public class FindSolutionTests : EngineTest
    {
        private PageBase _menu;
        private CountingPage _counting;

        /// <summary>
        /// Boots the application with a menu page and a counting page playing the given tasks, and
        /// opens the counting page from the menu.
        /// </summary>
        private void StartCounting(CountingTaskManager tasks)
        {
            PlayerPrefs.DeleteAll();
            foreach (var sound in new[] { "correct1", "correct2", "incorrect1" })
                EngineHost.RegisteredResources["Sounds/Default/" + sound] = new AudioClip { name = sound };

            var root = new GameObject("UI Root");
            root.SetActive(false);
            root.AddComponent<AppLocalizer>();
            var app = root.AddComponent<Application>();
            app.AppLocalizer = root.GetComponent<AppLocalizer>();
            app.IsFullVersion = true;
            app.NewsNotify = false;
            app.RateAppNotify = false;
            app.CustomAnalyticsId = "01234567890123456789";
            app.LoadTypeBase = EntryPointBase.LoadPage.Scrolling;

            var menu = Child(root, "Menu");
            menu.AddComponent<UIPanel>();
            _menu = menu.AddComponent<PageBase>();
            app.StartPage = _menu;
            var page = Child(root, "Counting");
            page.AddComponent<UIPanel>();
            _counting = page.AddComponent<CountingPage>();
            _counting.MathGameTasksManager = tasks;
            _counting.ActivityIndex = 3;
            _counting.ItemsParent = Child(page, "Items").transform;
            _counting.ButtonSettings = Child(page, "Settings").AddComponent<UIButtonLockable>();
            _counting.FlowerPrefab = EngineHost.CreatePrefab("Flower");
            _counting.FlowerPrefab.AddComponent<FlowerController>().FlowerSprite = _counting.FlowerPrefab.AddComponent<UISprite>();
            var answers = Child(page, "Answers");
            _counting.AnswerSet = answers.AddComponent<AnswerSet>();
            _counting.AnswerSet.Answers = Enumerable.Range(0, 3).Select(i =>
            {
                var go = Child(answers, "Answer" + i);
                go.AddComponent<BoxCollider>();
                var answer = go.AddComponent<AnswerController>();
                answer.Text = go.AddComponent<UILabel>();
                answer.Transform = go.transform;
                return answer;
            }).ToArray();

            root.SetActive(true);
            EngineHost.Run(1.2f);
            EntryPointBase.NavigationController.NavitageTo(_counting);
            EngineHost.Run(0.5f);
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        private AnswerController Answer(bool correct)
        {
            return _counting.AnswerSet.Answers.First(a => (a.Text.text == MathGameTasksManager.CorrectAnswer.ToString()) == correct);
        }

        private void Tap(AnswerController answer)
        {
            UICamera.Tap(answer.gameObject);
            EngineHost.Run(0.3f);
        }

        [Fact]
        public void AWrongAnswerKeepsTheRoundAndARightOneStartsTheNextAfterTheDelay()
        {
            StartCounting(ScriptableObject.CreateInstance<CountingTaskManager>());
            var flowers = _counting.Items.ToList();
            var numbers = _counting.AnswerSet.Answers.Select(a => int.Parse(a.Text.text)).ToList();

            Assert.Equal(MathGameTasksManager.CorrectAnswer, flowers.Count);
            Assert.Contains(MathGameTasksManager.CorrectAnswer, numbers);
            Assert.Equal(3, numbers.Distinct().Count());
            Assert.All(numbers, n => Assert.True(n >= 0));

            Tap(Answer(false));
            Assert.Contains("Sound: incorrect1", EngineHost.Log);
            Assert.True(Answer(false).Text.enabled);
            Assert.Equal(flowers, _counting.Items);

            Tap(Answer(true));
            Assert.Contains("Sound: correct1", EngineHost.Log);
            Assert.False(Answer(true).Text.enabled);
            Assert.Equal(flowers, _counting.Items);

            EngineHost.Run(1f);
            Assert.True(Answer(true).Text.enabled);
            Assert.True(flowers.All(f => f == null));
            Assert.Equal(MathGameTasksManager.CorrectAnswer, _counting.Items.Count);
        }
    }
}
