/*
 * Runs the addition game. Apples equal to FormulaPart1 hang on the left tree and pears equal to
 * FormulaPart2 on the right, each placed in a random unused slot out of ten per tree. Tapping a
 * tree makes its fruit non-kinematic so it falls, once per round. Navigating here resets the score
 * and starts a round, and the settings popup restarts the round through InitGame. Items holds the
 * apples first and then the pears, which is how the tree handlers find their own fruit by index.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using math.Scripts.Pages.FindSolution;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using NGUI.Scripts.Internal;
using UnityEngine;
using Random = UnityEngine.Random;

namespace math.Scripts.Pages
{
    public class AdditionPage : FindSolutionBase
    {
        public GameObject miniAppleGO;
        public GameObject miniPearGO;

        public UIEventListener ApplesTreeEvents;
        public UIEventListener PearsTreeEvents;

        public AdditionSettings AdditionSettings;

        private bool _applesGrounded;
        private bool _pearsGrounded;

        /// <summary>
        /// All spawned fruit is reset to unit scale after being parented.
        /// </summary>
        private Vector3 _itemsScale = Vector3.one;

	    private AdditionTaskManager _additionTaskManager;

        private readonly Color32 WhiteColor32 = Color.white;

        protected override void Start()
        {
            base.Start();
            // Set after base.Start.
            CorrectAnswerDelay = 2;

            SetNumbersEvents();
            FormulaSet.SetFormulaColor(WhiteColor32);
            FormulaSet.FormulaResetPosition(FormulaSet.FormulaPosition.Highest);

            // The grounded flag limits the drop to the first press per round; InitGame clears it.
            // Apples sit at indices 0 to FormulaPart1 - 1 because they are added first.
            ApplesTreeEvents.onPress += (go, state) =>
            {
                if (!_applesGrounded)
                {
                    FlurryAgent.Instance.logEvent("fruit_fall");
                    _applesGrounded = true;
                    for (int i = 0; i < MathGameTasksManager.FormulaPart1; i++)
                    {
                       Items[i].GetComponent<Rigidbody2D>().isKinematic = false;
                    }
                }
            };

            PearsTreeEvents.onPress += (go, state) =>
            {
                if (!_pearsGrounded)
                {
                    FlurryAgent.Instance.logEvent("fruit_fall");
                    _pearsGrounded = true;
                    // Pears occupy the indices right after the apples, up to FormulaPart1 +
                    // FormulaPart2 - 1.
                    for (int i = MathGameTasksManager.FormulaPart1; i < MathGameTasksManager.FormulaPart1 + MathGameTasksManager.FormulaPart2; i++)
                    {
                        Items[i].GetComponent<Rigidbody2D>().isKinematic = false;
                    }
                }
            };
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            FlurryAgent.Instance.logEvent("AdditionActivity");
            // The cast requires the page's task manager to be an AdditionTaskManager, or it throws
            // InvalidCastException.
            _additionTaskManager = (AdditionTaskManager)MathGameTasksManager;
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
            get { return MediaPlayer.AddApples; }
        }

        protected override void InitGame()
        {
            // The formula is updated, then the answers, then the fruit is placed.
            FormulaSet.UpdateFormula(_additionTaskManager.GenerateAdditionAnswer(), FormulaSet.FormulaPosition.Highest);
            UpdateAnswers();
            PlaceItemsOnTree();
            // Resetting the flags lets each tree be tapped again in the new round.
            _applesGrounded = false;
            _pearsGrounded = false;
        }

        private void PlaceItemsOnTree()
        {
            ClearItems();

            // Each slot is removed once used, so no two fruits share a position on a tree.
            var applesPositions = new List<Vector2>
            {
                new Vector2(-879, 42),
                new Vector2(-777, 207),
                new Vector2(-621, 404),
                new Vector2(-322, 379),
                new Vector2(-214, 251),
                new Vector2(-205, 17),
                new Vector2(-566, 232),
                new Vector2(-380, 182),
                new Vector2(-672, 61),
                new Vector2(-397, -1),
            };

            var pearsPositions = new List<Vector2>
            {
                new Vector2(-16, -26),
                new Vector2(128, 61),   
                new Vector2(221, 298),  
                new Vector2(407, 379),  
                new Vector2(506, 168),  
                new Vector2(661, 189),
                new Vector2(760, 42),  
                new Vector2(898, -7),  
                new Vector2(534, -47),  
                new Vector2(255, -26),
            };

            for (int i = 0; i < MathGameTasksManager.FormulaPart1; i++)
            {
                GameObject item = Instantiate(miniAppleGO);
                if (item != null)
                {
                    Items.Add(item.transform);
                    Items[i].parent = ItemsParent;
                    Items[i].localScale = _itemsScale;
                    // Random.Range with ints excludes the upper bound; with ten free slots the
                    // index is 0 to 9 and the list then shrinks to nine.
                    var index = Random.Range(0, applesPositions.Count);
                    Items[i].localPosition = applesPositions[index];
                    applesPositions.RemoveAt(index);
                }
            }

            for (int i = MathGameTasksManager.FormulaPart1; i < (MathGameTasksManager.FormulaPart1 + MathGameTasksManager.FormulaPart2); i++)
            {
                // Once all ten pear slots are used, further pears are not created.
                if (pearsPositions.Count > 0)
                {
                    GameObject item = Instantiate(miniPearGO);
                    if (item != null)
                    {
                        Items.Add(item.transform);
                        Items[i].parent = ItemsParent;
                        Items[i].localScale = _itemsScale;
                        var index = Random.Range(0, pearsPositions.Count);
                        Items[i].localPosition = pearsPositions[index];
                        pearsPositions.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the addition settings with InitGame as the callback and tracks the popup in
        /// PopUps.
        /// </summary>
        protected override void ShowSettings()
        {
            AdditionSettings.OpenSettings(InitGame);
            PopUps.Add(AdditionSettings);
        }
    }
}
