using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace math.Scripts.Pages.FindSolution
{
    /// <summary>
    /// A "find the solution" game (addition, subtraction, counting): each round shows a task and
    /// a set of answers, one of them correct. A correct answer scores, and after
    /// CorrectAnswerDelay the next round starts, or the game is won at the tasks manager's
    /// ScoreToWin. A wrong answer plays an error sound and the round goes on.
    /// </summary>
    public abstract class FindSolutionBase : MathGamesPageBase
    {
        /// <summary>
        /// Items per row when a row of items may wrap.
        /// </summary>
        private const int MaxItemsInRow = 10;

        public FormulaSet FormulaSet;
        public AnswerSet AnswerSet;
        public Transform ItemsParent;
        public UIButtonLockable ButtonSettings;

        [HideInInspector] public List<Transform> Items = new List<Transform>();
        [HideInInspector] public List<UISprite> ItemsSprites = new List<UISprite>();

        protected int Score;

        /// <summary>
        /// Seconds between a correct answer and the next round.
        /// </summary>
        protected float CorrectAnswerDelay = 1f;

        private bool _roundSolved;

        /// <summary>
        /// Starts a round: the task, its answers (UpdateAnswers) and its items.
        /// </summary>
        protected abstract void InitGame();

        /// <summary>
        /// The page's spoken assignment, played after the intro delay and again by the
        /// repeat-assignment button.
        /// </summary>
        protected abstract string AssignmentSound { get; }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            // The repeat replays the assignment without the intro delay.
            MathGameTasksManager.SetRepeatAssignmentButton(null, () => Application.AppMediaPlayer.PlayLocalizedSound(AssignmentSound, 0), gameObject.scene, Position.LeftBottom);
        }

        protected override void Start()
        {
            base.Start();
            ButtonSettings.Click += (sender, args) => ShowSettings();
        }

        protected virtual void ShowSettings()
        {
        }

        /// <summary>
        /// Hooks the answers to the check; calling it again changes nothing.
        /// </summary>
        protected void SetNumbersEvents()
        {
            foreach (var answer in AnswerSet.Answers)
            {
                answer.Click = CheckAnswer;
            }
        }

        /// <summary>
        /// Shows the correct answer among distinct distractors close to it (none below zero), in
        /// random order, and opens the round.
        /// </summary>
        protected void UpdateAnswers()
        {
            var correct = MathGameTasksManager.CorrectAnswer;
            var distractorsCount = AnswerSet.Answers.Length - 1;
            var numbers = new List<int>();
            for (var n = Math.Max(0, correct - distractorsCount); n <= correct + distractorsCount; n++)
            {
                if (n != correct)
                    numbers.Add(n);
            }
            numbers.Shuffle();
            numbers = numbers.Take(distractorsCount).ToList();
            numbers.Insert(Random.Range(0, numbers.Count + 1), correct);

            for (var i = 0; i < numbers.Count; i++)
            {
                AnswerSet.Answers[i].Text.text = numbers[i].ToString();
            }
            AnswerSet.ShowAnswers();
            _roundSolved = false;
        }

        /// <summary>
        /// The answers' click: the returned action runs after the answer's bounce.
        /// </summary>
        private Action CheckAnswer(string answer)
        {
            // Once the correct answer is found, taps wait for the next round.
            if (_roundSolved)
                return null;

            if (int.Parse(answer) != MathGameTasksManager.CorrectAnswer)
            {
                Application.AppMediaPlayer.PlayNextIncorrect();
                return null;
            }

            _roundSolved = true;
            Score++;
            Application.AppMediaPlayer.PlayNextCorrect();
            return () => StartCoroutine(FinishRound());
        }

        private IEnumerator FinishRound()
        {
            AnswerSet.HideAnswers();
            yield return new WaitForSeconds(CorrectAnswerDelay);
            if (Score >= MathGameTasksManager.ScoreToWin)
            {
                ShowReward();
            }
            else
            {
                InitGame();
            }
        }

        /// <summary>
        /// Picks the number of items to count from the range.
        /// </summary>
        protected void GenerateCountingAnswer(EnumCountingRange range)
        {
            switch (range)
            {
                case EnumCountingRange.From1To5:
                    MathGameTasksManager.CorrectAnswer = Random.Range(1, 6);
                    break;
                case EnumCountingRange.From5To10:
                    MathGameTasksManager.CorrectAnswer = Random.Range(5, 11);
                    break;
                case EnumCountingRange.From1To10:
                    MathGameTasksManager.CorrectAnswer = Random.Range(1, 11);
                    break;
            }
        }

        protected void ClearItems()
        {
            foreach (var item in Items)
            {
                Destroy(item.gameObject);
            }
            Items.Clear();
            ItemsSprites.Clear();
        }

        /// <summary>
        /// Replaces the items with count copies of the prefab under ItemsParent, spacing apart
        /// from the left edge of the screen, and collects their sprites. They go in one row, or
        /// else in rows of ten, each row spacing below the one before.
        /// </summary>
        protected void AddItems(int count, GameObject prefab, float spacing, bool oneRow)
        {
            ClearItems();
            for (var i = 0; i < count; i++)
            {
                var column = oneRow ? i : i % MaxItemsInRow;
                var row = oneRow ? 0 : i / MaxItemsInRow;
                var item = Instantiate(prefab).transform;
                item.parent = ItemsParent;
                item.localScale = Vector3.one;
                item.localPosition = new Vector2(spacing * (column + 1) - Screen.width / 2f, -spacing * row);
                Items.Add(item);
                var sprite = item.GetComponent<UISprite>();
                if (sprite != null)
                    ItemsSprites.Add(sprite);
            }
        }
    }
}
