/*
 * Subtraction activity page. Each round shows the formula from SubstractionTaskManager and lines
 * up one apple per unit of the first operand; a second later the last apples, one per unit of the
 * second operand, turn into eaten ones. The settings panel is opened with InitGame as its done
 * action, so a new round starts under the newly saved range.
 */
using math.Scripts.Pages.FindSolution;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using System.Collections;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.Popup;
using UnityEngine;

namespace math.Scripts.Pages
{
    public class SubstractionPage : FindSolutionBase
    {
        public GameObject ApplePrefab;
        public UITexture Background;
        public SubtractionSettings SubtractionSettings;

        private const string EatedAppleName = "Apple_iEated";
        private SubstractionTaskManager _substractionTaskManager;

        protected override void Awake()
        {
            base.Awake();
            Background.height = Screen.height;
            Background.width = Screen.width;
        }

        protected override void Start()
        {
            base.Start();
            SetNumbersEvents();
            FormulaSet.SetFormulaColor(Color.white);
            FormulaSet.FormulaResetPosition(FormulaSet.FormulaPosition.High, true);
            CorrectAnswerDelay = 2f;
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            FlurryAgent.Instance.logEvent("SubtractionActivity");

            // MathGameTasksManager must be a SubstractionTaskManager here or the cast throws.
            _substractionTaskManager = (SubstractionTaskManager)MathGameTasksManager;
            Score = 0;

            InitGame();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            Application.AppMediaPlayer.PlayLocalizedSound(AssignmentSound, IntroDelayVo);
        }

        protected override string AssignmentSound
        {
            get { return MediaPlayer.FindSolution; }
        }

        protected override void InitGame()
        {
            FormulaSet.UpdateFormula(_substractionTaskManager.GenerateSubstractionAnswer(), FormulaSet.FormulaPosition.High);
            UpdateAnswers();

            PlaceItemsInLine();
            EateItems();
        }

        private void PlaceItemsInLine()
        {
            // The spacing divides the screen width by the apple count, capped at 10, plus one: 4
            // apples on an 1100-wide screen are 220 apart, 15 apples are 100 apart.
            float itemsSpace = Screen.width / ((MathGameTasksManager.FormulaPart1 <= 10f ? MathGameTasksManager.FormulaPart1 : 10f) + 1f);
            var totalItemsCount = MathGameTasksManager.FormulaPart1;
            AddItems(totalItemsCount, ApplePrefab, itemsSpace, false);
        }

        private void EateItems()
        {
            StartCoroutine(WaitForEate());
        }

        IEnumerator WaitForEate()
        {
            yield return new WaitForSeconds(1.0f);
            // The bite sound is skipped when nothing is subtracted.
            if (MathGameTasksManager.FormulaPart2 != 0)
            {
                Application.AppMediaPlayer.PlaySoundEffect(MediaPlayer.BiteIntoApple, false);
            }

            // Counts back from the last sprite: with 5 apples and FormulaPart2 of 2, indices 4 and
            // 3 become eaten; with 0 the loop does not run.
            for (int i = ItemsSprites.Count - 1; i >= ItemsSprites.Count - MathGameTasksManager.FormulaPart2; i--)
            {
                ItemsSprites[i].spriteName = EatedAppleName;
            }
        }

        protected override void ShowSettings()
        {
            SubtractionSettings.OpenSettings(InitGame);
            PopUps.Add(SubtractionSettings);
        }
    }
}
