/*
 * Shows the reward themes as a strip of eight items, each with a thumbnail that marks it as locked
 * or incomplete, and lets the player pick a theme. On each visit the strip is rebuilt and animated
 * to a just-completed theme, then to the first incomplete one, and a tap hint is scheduled 2
 * seconds later. Dragging and clicks stay disabled until that sequence ends. Picking an open theme
 * stores it as the current reward activity with progress "6;". It then leaves either through the
 * finish action passed as the navigation argument or through the game menu. A reset pop-up clears
 * all reward data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Strip;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace math.Scripts.Pages.Rewards
{
    public class PuzzleSelectionPage : Assets.CyneTec.Unity3D.NGUI.Pages.PageBase
    {
        public GameObject StripItemPrefab;
        public StripManager StripManager;
        public Transform PageScaler;
        public PuzzleAssemblyPage PuzzleAssemblyPage;
        public Assets.CyneTec.Unity3D.NGUI.Pages.PageBase BuyFullPage;
        public Assets.CyneTec.Unity3D.NGUI.Pages.PageBase GameMenu;
        public GameObject ResetButtonObject;
        public GameObject ResetPopUpPrefab;

        public Scaler BackgroundScaler;
        public Transform AutoCorrectingPoint;
        public GameObject TapHandHintPrefab;

        private TapHandHint _currentTapHintController;
        private GameObject _currentTapHint;
        private Assets.CyneTec.Unity3D.NGUI.Pages.UIButtonSimple _resetButton;
        /// <summary>
        /// Navigation argument. When set, a theme choice calls it instead of navigating to the game
        /// menu.
        /// </summary>
        private Action _finishAction;
        private readonly List<GameObject> _stripObjects = new List<GameObject>();
        /// <summary>
        /// Set by the first handled click so a second click cannot navigate again; cleared on every
        /// visit.
        /// </summary>
        private bool _wasClicked;
        private Storyboard _scrollStoryboard;
        /// <summary>
        /// Lite builds leave theme indices 0 to this value open, so 1 keeps the first two themes
        /// playable and locks the other six.
        /// </summary>
        private const int LiteOpenPuzzlesCount = 1;

        /// <summary>
        /// Pending tap-hint delay, stopped when an item is chosen before the hint appears.
        /// </summary>
        private Coroutine _delayedActionCoroutine;
        /// <summary>
        /// Hides the reset button. It is set in lite builds and whenever an open theme is
        /// incomplete.
        /// </summary>
        private bool _needToHideReset;
        /// <summary>
        /// Zero-based strip index of the first incomplete theme, or -1.
        /// </summary>
        private int _nextDisabledItem;

        protected override void Awake()
        {
            base.Awake();
            BackgroundScaler.Scale();
            StripManager.ScaleCoeffForDrag = BackgroundScaler.transform.localScale.x;
            StripManager.Redraw();
            _resetButton = ResetButtonObject.GetComponent<Assets.CyneTec.Unity3D.NGUI.Pages.UIButtonSimple>();
            // The reset handler is attached here once, not on each visit.
            _resetButton.Click += OnResetButtonClick;
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            // The argument must be an Action or null; the cast throws for anything else.
            _finishAction = (Action)arg;
            _wasClicked = false;
            LoadItems();
        }

        private void ClearItems()
        {
            foreach (var obj in _stripObjects)
            {
                Destroy(obj);
            }
            _stripObjects.Clear();
            // Empties the strip manager as well, so a rebuild starts from no items.
            StripManager.RemoveAllItems();
        }

        private void OnResetButtonClick(object sender, EventArgs eventArgs)
        {
            // The pop-up is added under the page scaler; if it cannot be created, nothing else
            // happens.
            GameObject popUp = NGUITools.AddChild(PageScaler.gameObject, ResetPopUpPrefab);
            if(popUp == null)
            {
                return;
            }
            ResetPopUpController controller = popUp.GetComponent<ResetPopUpController>();
            // Closed through GoBack, as every pop-up of the page.
            PopUps.Add(controller);
            // Yes clears all reward data, rebuilds the strip from the emptied progress, then
            // closes the pop-up through GoBack.
            controller.ButtonYes.Click += (o, eventArgsYes) =>
            {
                Application.AppOptions.ClearRewardsData();
                ClearItems();
                LoadItems();
                Assets.CyneTec.Unity3D.NGUI.Application.ApplicationBase.NavigationController.GoBack();
            };
            controller.ButtonNo.Click += (o, eventArgsNo) =>
            {
                Assets.CyneTec.Unity3D.NGUI.Application.ApplicationBase.NavigationController.GoBack();
            };
        }

        private void LoadItems()
        {
            StripManager.ScaleCoeffForDrag = PageScaler.localScale.x;
            ClearItems();
            
            ResetButtonObject.SetActive(false);

            _needToHideReset = !Assets.CyneTec.Unity3D.NGUI.Application.ApplicationBase.Current.IsFullVersion;
            var currentRewardType = Settings.OptionsProvider.GetCurrentRewardActivity()[0];
            int itemToAnimateIndex = -1;
            _nextDisabledItem = -1; 
            
            if (currentRewardType >= 0)
            {
                var currentRewardProgress = Application.AppOptions.GetRewardProgres(currentRewardType);
                if (currentRewardProgress != null)
                {
                    // The check treats each entry as one digit plus ';', so Length / 2 counts
                    // entries, compared with first entry + 1. For "6;0;3;1;5;2;4;" that is 14 / 2
                    // = 7 ≥ 7, so the current theme is animated.
                    var lastIndex = (int)char.GetNumericValue(currentRewardProgress[0]);
                    if (currentRewardProgress.Length/2 >= lastIndex + 1)
                    {
                        // Holds the theme number, which is one more than its strip index.
                        itemToAnimateIndex = currentRewardType;
                    }
                }
            }
            // Theme items use strip indices 0 to 7 for theme numbers 1 to 8.
            for (int i = 0; i < 8; i++)
            {
                GameObject newItemObject = Instantiate(StripItemPrefab);
                if (newItemObject == null)
                    continue;
                StripItem stripItem = newItemObject.GetComponent<StripItem>();
                StripManager.AddNewItem(stripItem);

                InitThemeItem(newItemObject, i, itemToAnimateIndex);
                _stripObjects.Add(newItemObject);
            }
            // Reset shows only in a full build when all eight themes are complete.
            if(!_needToHideReset)
                ResetButtonObject.SetActive(true);

            // Input stays off until AnimateStrip's sequence finishes.
            StripManager.IsManipulationsEnabled = false;
            StripManager.Redraw();
            AnimateStrip(itemToAnimateIndex, _nextDisabledItem);
        }

        private void AnimateStrip(int itemToAnimateIndex, int nextDisabledItem)
        {
            // With a completed theme, the strip jumps to it at once (duration 0) and plays its
            // completion animation. After 1 second it scrolls to the first incomplete theme, if
            // any, schedules a hint there after 2 seconds and re-enables input. Without a
            // completed theme, it scrolls to the first item after 1 second and hints it.
            if(itemToAnimateIndex >= 0)
            StartCoroutine(ScrollToTargetItem(itemToAnimateIndex - 1, 0f, () =>
            {
                AnimateCompletedItem(itemToAnimateIndex - 1, () =>
                {
                    if (nextDisabledItem >= 0)
                    {
                        StartCoroutine(ScrollToTargetItem(nextDisabledItem, 1f, () =>
                        {
                            Transform targetTransform = _stripObjects[nextDisabledItem].transform;
                            if (_currentTapHint != null)
                            {
                                // An earlier hint object is destroyed before a new one is
                                // scheduled.
                                Destroy(_currentTapHint);
                            }
                            _delayedActionCoroutine = StartCoroutine(DelayedAction(()=> { CreateTapHint(targetTransform); }, 2f));
                            StripManager.IsManipulationsEnabled = true;
                        }));
                    }
                    else
                    {
                        StripManager.IsManipulationsEnabled = true;
                    }
                });
            }));
            else
            {
                StartCoroutine(ScrollToTargetItem(0, 1, () =>
                {
                    _delayedActionCoroutine = StartCoroutine(DelayedAction(() => { CreateTapHint(_stripObjects[0].transform); }, 2f));
                    StripManager.IsManipulationsEnabled = true;
                }));
            }
        }

        private void CreateTapHint(Transform targetTransform)
        {
            // Places the hint prefab on the target item and plays it, keeping its controller so a
            // choice can stop it.
            _currentTapHint = NGUITools.AddChild(targetTransform.gameObject, TapHandHintPrefab);
            _currentTapHintController = _currentTapHint.GetComponentInChildren<TapHandHint>();
            _currentTapHintController.Init(Vector2.zero, Vector2.zero, TimeSpan.FromSeconds(0), true);
            _currentTapHint.transform.parent = targetTransform;
            _currentTapHintController.Play();
        }

        private void InitThemeItem(GameObject stripItem, int index, int itemToAnimateIndex)
        {
            RewardThemeItemController themeItem = stripItem.GetComponent<RewardThemeItemController>();
            // True only for a theme with seven or more stored entries. The call also changes the
            // assembly page's loaded theme fields, and for a theme with no stored progress it
            // saves the initial entry.
            bool isActive = PuzzleAssemblyPage.LoadCurrentRewardProgress(index + 1);
            string resourcePath = "Graphics/Rewards/" + (index + 1) + "/Thumb";
            // Only the first incomplete theme is kept.
            if(!isActive && _nextDisabledItem == -1)
            {
                _nextDisabledItem = index;
            }
            // In a lite build, themes past the open ones get a locked thumbnail and overlay. A
            // click on the focused item leads to the purchase page and drops this page from the
            // list.
            if (!Assets.CyneTec.Unity3D.NGUI.Application.ApplicationBase.Current.IsFullVersion && index > LiteOpenPuzzlesCount)
            {
                resourcePath += "_locked";
                themeItem.LockedObject.SetActive(true);
                themeItem.ButtonSimple.Click += (sender, args) =>
                {
                    if (!StripManager.IsManipulationsEnabled) return;
                    if (IsItemOnFocus(themeItem.transform) && !_wasClicked)
                    {
                        _wasClicked = true;
                        Assets.CyneTec.Unity3D.NGUI.Application.ApplicationBase.NavigationController.NavitageTo(BuyFullPage);
                        Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.Pages.Remove(this);
                        Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex--;
                    }
                };
            }
            else 
            {
                themeItem.LockedObject.SetActive(false);
                // An open but incomplete theme shows the locked thumbnail and keeps reset hidden.
                if (!isActive)
                {
                    resourcePath += "_locked";
                    _needToHideReset = true; 
                }
                    
                themeItem.ButtonSimple.Click += (sender, args) =>
                {
                    // A click counts only when input is on, the item sits at the focus point and
                    // no choice was made on this visit.
                    if (!StripManager.IsManipulationsEnabled) return;
                    if (!IsItemOnFocus(themeItem.transform) || _wasClicked)
                        return;
                    if (_delayedActionCoroutine != null) StopCoroutine(_delayedActionCoroutine);
                    if(_currentTapHintController != null)
                        _currentTapHintController.Stop();
                    _wasClicked = true;
                    // Stores the theme number and the progress string "6;" before leaving.
                    Application.AppOptions.SetCurrentRewardActivity(index + 1, true);
                    Application.AppOptions.SetRewardProgres(index + 1, "6;", true);
                    // With a finish action, it runs the action and drops the page entry below.
                    // Otherwise it goes to the game menu and drops two entries, lowering the
                    // current index by two.
                    if (_finishAction != null)
                    {
                        _finishAction();
                        Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.Pages.RemoveAt(Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex - 1);
                        Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex--;
                    }
                    else
                    {
                        Assets.CyneTec.Unity3D.NGUI.Application.ApplicationBase.NavigationController.NavitageTo(GameMenu);
                        Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.Pages.RemoveAt(Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex - 1);
                        Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.Pages.RemoveAt(Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex - 2);
                        Assets.CyneTec.Unity3D.NGUI.Pages.NavigationController.CurrentPageIndex -= 2;
                    }
                };
            }
            Texture thumb = Resources.Load(resourcePath) as Texture;
            themeItem.MainBackground.mainTexture = thumb;
            
            // The item of the just-completed theme is prepared for its completion animation, with
            // its background hidden.
            if(index == itemToAnimateIndex - 1)
            {
                themeItem.PrepareAnimation();
                themeItem.MainBackground.enabled = false;
            }
        }

        private IEnumerator DelayedAction(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        private bool IsItemOnFocus(Component compareTransform)
        {
            // An item is in focus when it lies within 0.1 world units of AutoCorrectingPoint.
            return Vector3.Distance(compareTransform.transform.position, AutoCorrectingPoint.position) < 0.1f;
        }

        private void AnimateCompletedItem(int itemToAnimateIndex, Action finishAction)
        {
            RewardThemeItemController themeItem = _stripObjects[itemToAnimateIndex].GetComponent<RewardThemeItemController>();
            themeItem.AnimateCompleteAction(finishAction);
        }

        /// <summary>
        /// Waits duration seconds, then moves the strip's x to minus the target item's local x. A
        /// positive duration also sets the speed to 2000 local units per second, so a 1000-unit
        /// move takes 0.5 seconds; a duration of 0 moves the strip at once.
        /// </summary>
        private IEnumerator ScrollToTargetItem(int targetIndex, float duration = 1f, Action callBack = null)
        {
            yield return new WaitForSeconds(duration);

            // The previous scroll storyboard is destroyed before a new one is added.
            DestroyAnimations(_scrollStoryboard);
            var animation = new DoubleAnimation
            {
                From = StripManager.Strip.transform.localPosition.x,
                To = -_stripObjects[targetIndex].transform.localPosition.x,
            };
            animation.Duration = duration > 0 ? TimeSpan.FromSeconds(Math.Abs(animation.To - animation.From) / 2000) : TimeSpan.FromSeconds(0);
            animation.Tick += (value) =>
            {
                StripManager.Strip.transform.localPosition = new Vector3((float)value, StripManager.Strip.transform.localPosition.y);
            };

            _scrollStoryboard = gameObject.AddComponent<Storyboard>();
            _scrollStoryboard.Children.Add(animation);
            _scrollStoryboard.Begin();
            // The callback is attached after Begin and runs when the storyboard reports
            // completion.
            _scrollStoryboard.Completed += (sender, args) =>
            {
                if (callBack != null)
                    callBack();
            };
        }

        private static void DestroyAnimations(params Storyboard[] animations)
        {
            foreach (var anim in animations.Where(anim => anim != null))
            {
                Destroy(anim);
            }
        }
    }
}
