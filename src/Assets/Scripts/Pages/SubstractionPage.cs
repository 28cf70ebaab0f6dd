/*
 * Runs the subtraction exercise. Each time the page is opened, it resets the score and starts a
 * round that shows a formula, refreshes the answer choices and lays a row of apples across the
 * screen; a second later it marks the last apples as eaten. Settings open through
 * SubtractionSettings with InitGame as the done action, so saving a new range starts a fresh
 * round.
 */
using System.Collections;
using Assets.CyneTec.Unity3D.Popup;
using Assets.Scripts.Pages.FindSolution;
using Assets.Scripts.Pages.Settings;
using UnityEngine;

namespace Assets.Scripts.Pages
{
    public class SubstractionPage : FindSolutionBase
    {
        /// <summary>
        /// Sprite name given to apples that count as subtracted.
        /// </summary>
        private const string EatedAppleName = "Apple_iEated";

        public GameObject ApplePrefab;
        public UITexture Background;
        public SubtractionSettings SubtractionSettings;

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
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            FlurryAgent.Instance.logEvent("SubtractionActivity");
            Application.AppMediaPlayer.PlayLocalizedSound(MediaPlayer.FindSolution);
            Score = 0;
            InitGame();
        }

        /// <summary>
        /// Инициализация страницы
        /// </summary>
        protected override void InitGame()
        {
            FormulaSet.UpdateFormula(GenerateSubstractionAnswer(), FormulaSet.FormulaPosition.High);
            UpdateAnswers();
            PlaceItemsInLine();
        }

        /// <summary>
        /// Расположение яблок в ряд
        /// </summary>
        private void PlaceItemsInLine()
        {
            // Spacing divides the screen width by the first part, capped at 10, plus one: a width
            // of 1100 with 7 apples gives 137.5, and with 14 apples gives 100.
            var itemStep = Screen.width/((FormulaPart1 <= 10 ? FormulaPart1 : 10) + 1f);
            //Добавление яблок
            var countItems = FormulaPart1;
            AddItems(countItems, ApplePrefab, itemStep, false);
            EateItems();
        }

        /// <summary>
        /// Ожидание, до откусывания яблок
        /// </summary>
        private void EateItems()
        {
            StartCoroutine(WaitForEate());
        }

        /// <summary>
        /// After one second, plays the bite sound only when FormulaPart2 is nonzero, then renames
        /// the last FormulaPart2 sprites; for example, a Count of 7 and a part of 3 marks indices
        /// 6, 5 and 4, and a part of 0 marks none.
        /// </summary>
        private IEnumerator WaitForEate()
        {
            yield return new WaitForSeconds(1f);
            //Проигрывание звуков откусывания яблока
            if (FormulaPart2 != 0)
                Application.AppMediaPlayer.PlaySoundEffect(MediaPlayer.BiteIntoApple);
            //цикл откусываня яблока
            for (int i = ItemsSprites.Count - 1; i >= ItemsSprites.Count - FormulaPart2; i--)
                ItemsSprites[i].spriteName = EatedAppleName;
        }

        /// <summary>
        /// Открытия настроек
        /// </summary>
        protected override void ShowSettings()
        {
            // InitGame is passed as the done action, so confirming new settings regenerates the
            // round.
            SubtractionSettings.OpenSettings(InitGame);
            PopUps.Add(SubtractionSettings);
        }
    }
}
