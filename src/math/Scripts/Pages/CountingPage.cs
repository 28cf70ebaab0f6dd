/*
 * Runs the counting game: each round shows a row of flowers equal to CorrectAnswer, evenly spaced
 * across the screen. Each flower is numbered from 1. On navigation the win score is set to the
 * manager's round count, the score is reset and a round starts. Number events and the intro voice
 * start only once navigation completes.
 */
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using math.Scripts.Pages.FindSolution;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using UnityEngine;

namespace math.Scripts.Pages
{
    public class CountingPage : FindSolutionBase
    {
        public GameObject FlowerPrefab;

        public CountingSettings CountingSettings;

        private CountingTaskManager _countingTaskManager;

        private readonly string[] _flowersSpritesNames =
        {
            "Sunflower",
            "Romashka",
            "Tulip"
        };

        /// <summary>
        /// Index 2 selects "Tulip" from the sprite names.
        /// </summary>
        private int _currentFlowerSprite = 2;

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            SetNumbersEvents();
            Application.AppMediaPlayer.PlayLocalizedSound(AssignmentSound, IntroDelayVo);
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            FlurryAgent.Instance.logEvent("CountingActivity");
            _countingTaskManager = (CountingTaskManager)MathGameTasksManager;
            MathGameTasksManager.ScoreToWin = _countingTaskManager.GetRoundsCount();
            Score = 0;
            InitGame();
        }

        protected override string AssignmentSound
        {
            get { return MediaPlayer.CountFlowers; }
        }

        protected override void InitGame()
        {
            GenerateCountingAnswer(_countingTaskManager.GetRange());
            UpdateAnswers();
            PlaceItemsInLine();
        }

        private void PlaceItemsInLine()
        {
            ClearItems();

            // The screen is split into CorrectAnswer + 1 gaps; with width 1920 and answer 5 the
            // spacing is 1920 / 6 = 320.
            var spacing = Screen.width / (MathGameTasksManager.CorrectAnswer + 1.0f);
            AddItems(MathGameTasksManager.CorrectAnswer, FlowerPrefab, spacing, true);
            var index = 0;
            foreach (Transform item in Items)
            {
                var controller = item.GetComponent<FlowerController>();
                // Flower indices run from 1 to CorrectAnswer in Items order.
                controller.Index = index + 1;
                controller.FlowerSprite.spriteName = _flowersSpritesNames[_currentFlowerSprite];

                index++;
            }
        }

        protected override void ShowSettings()
        {
            base.ShowSettings();

            CountingSettings.OpenSettings(InitGame);
            PopUps.Add(CountingSettings);
        }
    }
}
