/*
 * Runs one round of a reward puzzle. On each visit it reads the stored progress of the current
 * reward theme, shows that theme's board grid with the pieces already placed, picks a random
 * unplaced piece and lets the player drag it onto its slot. Placing the piece saves its index,
 * enables the next button and starts a repeating tap hint on that button. The next button leads
 * back to the game menu while pieces remain, or to the puzzle selection page once seven entries
 * are stored. In both cases it removes page entries below so back navigation does not return here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using NGUI.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace math.Scripts.Pages.Rewards
{
    public class PuzzleAssemblyPage : Assets.CyneTec.Unity3D.NGUI.Pages.PageBase
    {
        /// <summary>
        /// Seconds. Used both as the hint timer's regular interval and as the length the hint
        /// action reports, so hints repeat about every 10 seconds.
        /// </summary>
        private const int IdleTimeMax = 5;

        public DragAndDropObject PuzzleObject;
        public Transform Background;

        /// <summary>
        /// Zero-based slot of the piece being placed. It is -1 when no unplaced slot is left, and
        /// then the dragged piece is hidden.
        /// </summary>
        [HideInInspector]
        public int CurrentPuzzleIndex;
        public GameObject GridType1;
        public GameObject GridType2;
        public GameObject GridType3;
        public Transform InitPoint;

        public Assets.CyneTec.Unity3D.NGUI.Pages.UIButtonSimple ButtonNext;
        public UITexture BoardFrame;

        public Assets.CyneTec.Unity3D.NGUI.Pages.PageBase PuzzleSelectionPage;

        public Assets.CyneTec.Unity3D.NGUI.Pages.PageBase GameMenu;
        public TapHandHint TapHandHintController;
        public Transform HintTargetPosition;
        public UISprite ButtonNextSprite;

        private string _currentRewardPath = string.Empty;
        private RewardsTypes _currentRewardType;
        /// <summary>
        /// Parsed stored progress of the current theme. The first entry (6 when first created)
        /// bounds the random piece index, and the rest are indices of placed pieces. It is left
        /// unchanged when the theme is already complete.
        /// </summary>
        private List<int> _currentRewardProgress;
        private int _currentBoardType;
        private List<UITexture> _currentPuzzleTextures;
        /// <summary>
        /// Grid type (1 to 3) for each reward theme number, indexed by that number; theme 7, for
        /// example, uses grid 3.
        /// </summary>
        private readonly int[] _boardTypesForThemes = new int[]
        {
            1, 1, 2, 2, 1, 1, 2, 3, 3
        };
        private Texture2D _targetPartTexture;

        /// <summary>
        /// Cleared when the page is left; the hint action then skips one showing and sets the flag
        /// back.
        /// </summary>
        private bool _needToShowHint;

        private Storyboard _storyboard;
        private RepeatHint _nextButtonHint;

        /// <summary>
        /// Frame colours, picked by enumeration position: theme n takes the value at position n -
        /// 1.
        /// </summary>
        private readonly Dictionary<string, Color32> _colorsDictionary = new Dictionary<string, Color32>
        {
            {"Orange", new Color32(217, 127, 48, 255)},
            {"Light_orange", new Color32(255, 145, 0, 255)},
            {"Rose", new Color32(212, 100, 170, 255)},
            {"Green", new Color32(64, 191, 42, 255)},
            {"Cyan", new Color32(78, 212, 183, 255)},
            {"Red", new Color32(240, 77, 77, 255)},
            {"Blue", new Color32(36, 162, 240, 255)},
            {"Purple", new Color32(162, 76, 191, 255)}
        };

        /// <summary>
        /// Stored progress string of the current reward theme, read and written through the app
        /// options under the theme number.
        /// </summary>
        string CurrentRewardField
        {
            get
            {
                return Application.AppOptions.GetRewardProgres((int)_currentRewardType);
            }
            set
            {
                Application.AppOptions.SetRewardProgres((int)_currentRewardType, value, false);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _needToShowHint = true;
            ButtonNextSprite = ButtonNext.GetComponent<UISprite>();
        }

        /// <summary>
        /// The next button is subscribed on each visit and unsubscribed in OnNavigatedFrom, so one
        /// click runs the handler once. The button stays disabled until a piece is placed.
        /// </summary>
        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            ButtonNextSprite.enabled = false;
            ButtonNext.Click += OnButtonNextClick;
            ButtonNext.enabled = false;
            InitAssembly();
            TapHandHintController.Stop();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            // Drops the page entry just below this one and lowers the current index to match, so
            // going back does not return to that page.
            Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.Pages.RemoveAt(Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex - 1);
            Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex--;
            Application.AppMediaPlayer.PlaySoundEffect(MediaPlayer.PuzzleAppear, true);
            // The dragged piece grows in only after navigation has finished.
            AnimateObject(PuzzleObject.CashedTransform);
        }

        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            ButtonNext.Click -= OnButtonNextClick;
            TapHandHintController.Stop();
            _needToShowHint = false;
        }

        void OnDisable()
        {
            // Hides the dragged piece and zeroes its scale, so on the next visit it stays
            // invisible until AnimateObject grows it.
            ResetPuzzle();
        }

        private void OnButtonNextClick(object sender, EventArgs eventArgs)
        {
            // The click is ignored until a piece has been placed on this visit.
            if (!ButtonNext.enabled)
                return;
            // Rereads progress. Fewer than seven stored entries means pieces remain, and the
            // player returns to the game menu.
            bool isComplete = LoadCurrentRewardProgress();
            if (!isComplete)
            {
                // navigate to the game menu
                Assets.CyneTec.Unity3D.NGUI.Application.ApplicationBase.NavigationController.NavitageTo(GameMenu, true);
                // Removes page entries below the game menu so back navigation skips this page. Two
                // entries are removed when more than two pages remain, otherwise one, and the
                // current index is lowered by the same count.
                Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.Pages.RemoveAt(Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex - 1);
                if (Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.Pages.Count > 2)
                {
                    Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.Pages.RemoveAt(Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex - 2);
                    Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex -= 2;
                }
                else
                {
                    Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex--;
                }
            }
            else
            {
                // A complete puzzle leads to the selection page instead, and the entry below it is
                // removed.
                Assets.CyneTec.Unity3D.NGUI.Application.ApplicationBase.NavigationController.NavitageTo(PuzzleSelectionPage);
                Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.Pages.RemoveAt(Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex - 1);
                Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex--;
            }
        }

        private void InitAssembly()
        {
            // Nothing is set up for a complete theme: no piece is picked and the board is not
            // reloaded.
            bool isComplete = LoadCurrentRewardProgress();
            if (isComplete)
            return;
            GenerateCurrentPuzzleIndex();
            LoadPuzzleBoard();
            LoadCurrentPuzzle();
        }

        /// <summary>
        /// Loads the progress of theme customIndex, or of the current reward activity when
        /// customIndex is 0. It sets the theme, grid type and resource path fields, and returns
        /// true when seven or more valid entries are stored. Entries that do not parse as
        /// non-negative integers are dropped, so "6;2;x;" counts as two entries.
        /// </summary>
        public bool LoadCurrentRewardProgress(int customIndex = 0)
        {
            var isCustom = customIndex != 0;
            var currentRewardType = isCustom ? customIndex : Settings.OptionsProvider.GetCurrentRewardActivity()[0];
            _currentRewardType = (RewardsTypes)currentRewardType;
            _currentBoardType = _boardTypesForThemes[(int) _currentRewardType];
            _currentRewardPath = "Graphics/Rewards/" + ((int)_currentRewardType) + "/";
            var currentRewardProgress = CurrentRewardField;
            if(currentRewardProgress != null)
            {
                var rewards = currentRewardProgress.Split(';').Select(s =>
                {
                    int value;
                    return int.TryParse(s, out value) ? value : -1;
                }).ToList();
                rewards = rewards.Where(s => s >= 0).ToList();
                if (rewards.Count >= 7)
                    return true;
                _currentRewardProgress = rewards;
            }
            else
            {
                // With no stored progress yet, an initial entry of 6 is saved and progress is
                // reloaded; the method then returns false.
                _currentRewardProgress = null;
                SaveReward(6);
                LoadCurrentRewardProgress();
            }
            return false;
        }

        private void GenerateCurrentPuzzleIndex()
        {
            // A free slot exists while fewer than first entry + 1 values are stored. A random
            // index from 0 to first entry - 1 that is not yet listed is chosen. For "6;2;4;" the
            // count is 3, below 7, so the pick comes from 0, 1, 3 and 5.
            if (_currentRewardProgress.Count < _currentRewardProgress[0] + 1)
            {
                int currentIndex;
                do
                {
                    currentIndex = Random.Range(0, _currentRewardProgress[0]);
                } while (_currentRewardProgress.Contains(currentIndex));
                CurrentPuzzleIndex = currentIndex;
            }
            else
            {
                CurrentPuzzleIndex = -1;
                PuzzleObject.gameObject.SetActive(false);
            }
        }

        private void LoadPuzzleBoard()
        {
            GameObject currentBoard;
            // Activates only the grid for the theme's board type. An unknown type falls back to
            // GridType1 without changing which grids are active.
            switch (_currentBoardType)
            {
                case 1:
                    GridType1.SetActive(true);
                    GridType2.SetActive(false);
                    GridType3.SetActive(false);
                    currentBoard = GridType1;
                    break;
                case 2:
                    GridType1.SetActive(false);
                    GridType2.SetActive(true);
                    GridType3.SetActive(false);
                    currentBoard = GridType2;
                    break;
                case 3:
                    GridType1.SetActive(false);
                    GridType2.SetActive(false);
                    GridType3.SetActive(true);
                    currentBoard = GridType3;
                    break;
                default:
                    currentBoard = GridType1;
                    break;
            }
            // Theme n colours the frame with dictionary value n - 1, so theme 3 takes the third
            // value.
            if (_colorsDictionary.Count > (int)_currentRewardType - 1)
                BoardFrame.color = _colorsDictionary.Values.ElementAt((int) _currentRewardType - 1);

            int index = 0;
            _currentPuzzleTextures = new List<UITexture>();

            // Each child of the board is a slot. Child i gets texture puzzle_(i+1) from the theme
            // folder and is visible only if i is in the stored progress.
            foreach (Transform piece in currentBoard.transform)
            {
                UITexture tex = piece.GetComponent<UITexture>();
                tex.mainTexture = Resources.Load(_currentRewardPath + "puzzle_" + (index + 1)) as Texture2D;
                piece.gameObject.SetActive(_currentRewardProgress.Contains(index));
                _currentPuzzleTextures.Add(tex);
                index++;
            }
        }

        private void LoadCurrentPuzzle()
        {
            float bgScale = Background.localScale.x;

            // Hides the piece before it gets the chosen slot's texture; AnimateObject later grows
            // it back in.
            ResetPuzzle();

            _targetPartTexture = Resources.Load(_currentRewardPath + "puzzle_" + (CurrentPuzzleIndex + 1)) as Texture2D;

            this.PuzzleObject.InitPoint = this.InitPoint;
            if (_targetPartTexture != null)
            {
                // The piece is initialised only when the texture loads, and its destination is the
                // board slot with the same index.
                this.PuzzleObject.InitWithImage(_targetPartTexture, bgScale, _currentPuzzleTextures[CurrentPuzzleIndex].transform);
            }

            // Runs when the piece snaps onto its slot. It shows the slot, saves the index, hides
            // the dragged copy, enables the next button and starts the hint.
            this.PuzzleObject.AttachedToDestination = () =>
            {
                _currentPuzzleTextures[CurrentPuzzleIndex].gameObject.SetActive(true);
                SaveReward(CurrentPuzzleIndex);
                ResetPuzzle();
                Application.AppMediaPlayer.PlaySoundEffect(MediaPlayer.PuzzleSnap, true);
                ButtonNextSprite.enabled = true;
                ButtonNext.enabled = true;
                StartCoroutine(WaitActionTutorial());
            };
        }

        private void ResetPuzzle()
        {
            this.PuzzleObject.gameObject.SetActive(false);
            this.PuzzleObject.CashedTransform.localScale = Vector3.zero;
        }

        IEnumerator WaitActionTutorial()
        {
            // Progress is reread after the save, so the piece just placed counts. The completion
            // sound plays after 0.4 seconds, and only when seven entries are stored.
            var isComplete = LoadCurrentRewardProgress();
            yield return new WaitForSeconds(0.4f);
            if (isComplete)
            {
                Application.AppMediaPlayer.PlaySoundEffect(MediaPlayer.PuzzleCollected, true);
            }
            // The hint starts at once, because the first interval of 0 below replaces the 2
            // seconds given here. It repeats up to 30 times, every 5 + 5 = 10 seconds.
            _nextButtonHint = new RepeatHint(gameObject, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(IdleTimeMax), 30, () =>
            {
                if (_needToShowHint)
                {
                    TapHandHintController.Init(Vector2.zero, HintTargetPosition.position, TimeSpan.FromSeconds(1), false);
                    TapHandHintController.Play();
                }
                else
                {
                    _needToShowHint = true;
                }
                return TimeSpan.FromSeconds(IdleTimeMax);
            });
            _nextButtonHint.StartWithFirstInterval(TimeSpan.FromSeconds(0));

        }

        /// <summary>
        /// Appends this index followed by ';' to what was saved before (the setter adds to the
        /// stored string); an index already placed is not added again.
        /// </summary>
        private void SaveReward(int index)
        {
            if (_currentRewardProgress == null || !_currentRewardProgress.Contains(index))
                CurrentRewardField = index + ";";
        }

        private void AnimateObject(Transform targetTransform)
        {
            // Only one storyboard component is kept: the previous one is destroyed before a new
            // one is added.
            if (_storyboard)
            {
                Destroy(_storyboard);
            }
            var time = TimeSpan.FromSeconds(0.5);

            _storyboard = gameObject.AddComponent<Storyboard>();

            // The piece grows from 0.3 to 1.3 of its size over 0.5 seconds. The second animation
            // has a begin time of minus 0.5 seconds and a 1-second duration, and brings it from
            // 1.3 back to 1.
            var growAnimation = new DoubleAnimation
            {
                From = 0.3f,
                To = 1.3f,
                Duration = time,
                EasingFunction = new BackEase { EasingMode = EasingMode.EaseIn }
            };
            growAnimation.Tick += scale =>
            {
                // Scale is set from a Vector2, so its z component becomes 0.
                targetTransform.localScale = Vector2.one * (float)scale;
            };

            var shrinkAnimation = new DoubleAnimation
            {
                From = 1.3f,
                To = 1f,
                BeginTime = -time,
                Duration = time + time,
                EasingFunction = new ElasticEase { EasingMode = EasingMode.EaseOut }
            };
            shrinkAnimation.Tick += scale =>
            {
                // The piece's border rectangle is refreshed on each tick while it settles.
                PuzzleObject.UpdateBorderRectangle();
                targetTransform.localScale = Vector2.one * (float)scale;
            };

            _storyboard.Children.Add(growAnimation);
            _storyboard.Children.Add(shrinkAnimation);
            _storyboard.Begin();
            // The piece is activated after the storyboard starts, because ResetPuzzle left it
            // hidden at zero scale.
            targetTransform.gameObject.SetActive(true);
        }
    }


}
