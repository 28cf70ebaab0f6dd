/*
 * Base for side panels that slide a settings sheet horizontally. OpenBar rebuilds the sheet from
 * the application's settings prefab, registers the control prefabs, then calls the subclass's
 * InitSettings and UpdateSettings before animating the panel's x from its outer to its inner
 * position. Close runs the reverse slide and destroys the sheet when it ends. IsAnimate is set for
 * the length of each slide, and the buttons here and in the subclass shown ignore clicks while it
 * is set.
 */
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Layout;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.Settings;
using Assets.CyneTec.Unity3D.Settings;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using System;
using Assets.CyneTec.Unity3D.Popup;
using UnityEngine;

namespace math.Scripts.Pages.Settings
{
    public abstract class SettingsBar : PopUpBase
    {
        private GameObject _settingsPrefab;
        protected SettingsHelper SettingsHelper;

        private float _settingsBarDefaultPosition;
        private float _settingsBarFinishPosition;
        /// <summary>
        /// True from the start of a slide until its storyboard completes or is stopped in Close.
        /// </summary>
        protected bool IsAnimate;
        private readonly TimeSpan _barAnimationTime = TimeSpan.FromMilliseconds(500);
        public UIButtonSimple BackGroundPageButton;

        private Storyboard _storyBoard;
        /// <summary>
        /// Cached in OnEnable and moved by every slide; the buy popup is added to its parent.
        /// </summary>
        private Transform _cashTransform;
        protected Action DoneAction;
        private GameObject _buyFullPopUp;

        private UIList _settingsUIList;

        public GameObject ButtonTitlePrefab;
        public GameObject DoneButtonPrefab;
        public GameObject RadioButtonGroupPrefab;
        public GameObject SettingsLabelPrefab;
        public GameObject BuyFullPopUpPrefab;

        protected abstract void InitSettings();
        protected abstract void UpdateSettings();

        private void OnEnable()
        {
            _cashTransform = transform;
        }

        protected override Transform ObjectForOpenCloseAnimation { get { return null; } }

        protected override void Start()
        {
            base.Start();
            // Tapping the background goes back only when no slide is running.
            BackGroundPageButton.Click += (a, b) => {if (!IsAnimate)Application.NavigationController.GoBack();};
        }

        protected void OpenBar()
        {
            if (IsAnimate)
            {
                return;
            }

            // InitSettings runs once the helper exists, and UpdateSettings after it, because the
            // subclass fills values into the controls InitSettings created.
            InitHelper();
            InitSettings();
            UpdateSettings();

            PanelShiftAnimation(_settingsBarDefaultPosition, _settingsBarFinishPosition, false);
            // Only the full version enables the background's tap-to-go-back; the trial shows the
            // buy popup instead.
            if (Application.Current.IsFullVersion)
            {
                BackGroundPageButton.gameObject.SetActive(true);
            }
            else
            {
                ShowBuyFullPopUp();
            }
        }

        private void ShowBuyFullPopUp()
        {
            // Added to the panel's parent rather than the panel, so it does not move with the
            // slide; Close destroys it.
            _buyFullPopUp = NGUITools.AddChild(_cashTransform.parent.gameObject, BuyFullPopUpPrefab);

            if (_buyFullPopUp != null)
            {
                var buyFullPopUp = _buyFullPopUp.GetComponent<BuyFullPopUp>();
                // Pressing the buy button closes the bar.
                buyFullPopUp.ButtonBuyFull.Click += (sender, args) =>
                                   {
                                       Close(null);
                                   };
            }
        }

        public override void Close(Action onComplete)
        {
            if (_buyFullPopUp != null)
            {
                Destroy(_buyFullPopUp);
            }

            // When a slide is already running, closing stops it, skips the animation and tears the
            // panel down at once.
            if (!IsAnimate)
            {
                PanelShiftAnimation(_settingsBarFinishPosition, _settingsBarDefaultPosition, true);
            }
            else
            {
                _storyBoard.Stop();
                Disable(true);
            }
        }

        private void InitHelper()
        {
            if (_settingsPrefab != null)
            {
                gameObject.RemoveAllChild();
            }
            _settingsPrefab = null;
            SettingsHelper = null;
            _settingsPrefab = NGUITools.AddChild(gameObject, Application.Current.SettingsPrefab);
            SettingsHelper = _settingsPrefab.GetComponent<SettingsHelper>();
            // Maps each control type to the prefab the helper uses for it.
            SettingsHelper._prefabsDictionary.Add(typeof(TitleButton), ButtonTitlePrefab);
            SettingsHelper._prefabsDictionary.Add(typeof(DoneButton), DoneButtonPrefab);
            SettingsHelper._prefabsDictionary.Add(typeof(RadioButtonGroup), RadioButtonGroupPrefab);
            SettingsHelper._prefabsDictionary.Add(typeof(SettingsLabel), SettingsLabelPrefab);

            // The stretch component is turned off so it does not override the size set below.
            SettingsHelper.Background.GetComponent<UIStretch>().enabled = false;
            // The sheet takes a third of the screen width and its full height. On a 1200-wide
            // screen it is 400 wide, so the closed x is 600 + 200 = 800 and the open x is 600 -
            // 200 = 400.
            SettingsHelper.Background.width = (int)(UnityEngine.Screen.width / 3.0f);
            SettingsHelper.Background.height = UnityEngine.Screen.height;
            float halfBackgroundWidth = SettingsHelper.Background.width / 2.0f;
            _settingsBarDefaultPosition = UnityEngine.Screen.width / 2.0f + halfBackgroundWidth;
            _settingsBarFinishPosition = UnityEngine.Screen.width / 2.0f - halfBackgroundWidth;
            _settingsUIList = SettingsHelper.SettingsList.GetComponent<UIList>();
        }

        private void PanelShiftAnimation(float from, float to, bool closing)
        {
            IsAnimate = true;
            // One storyboard is made on first use and reused by later slides.
            if (_storyBoard == null)
            {
                _storyBoard = gameObject.AddComponent<Storyboard>();
                _storyBoard.IsDestroyOnStop = true;
            }
            var positionMoving = new DoubleAnimation { Duration = _barAnimationTime, From = from, To = to };
            // Each tick moves the panel to the animated x, keeping y and setting z to 0, and asks
            // the list to reposition.
            positionMoving.Tick += (value) => {
                _settingsUIList.Reposition = true;
                _cashTransform.localPosition = new Vector3((float)value, _cashTransform.localPosition.y, 0);
            };

            // On completion the list is repositioned and every widget under the sheet is marked
            // changed at its final place, then Disable settles the state.
            _storyBoard.Completed += (sender, args) =>
                                        {
                                            _settingsUIList.OnReposition();
                                            var widgets = SettingsHelper.GetComponentsInChildren<UIWidget>();
                                            foreach(UIWidget widget in widgets)
                                                widget.MarkAsChanged();
                                            Disable(closing);
                                        };

            _storyBoard.Children.Add(positionMoving);
            _storyBoard.Begin();
        }

        private void Disable(bool closing)
        {
            // Only a closing slide hides the background button and destroys the settings sheet; an
            // opening slide just clears IsAnimate.
            if (closing)
            {
                BackGroundPageButton.gameObject.SetActive(false);
                Destroy(SettingsHelper.gameObject);
            }
            IsAnimate = false;
        }

        protected override void DisableTouches()
        {
            // Turns off the background button's collider so it stops taking touches; a null button
            // or a missing collider is skipped.
            DisableBoxColliderForButton(BackGroundPageButton);
        }

        private static void DisableBoxColliderForButton(Component button)
        {
            if (button != null)
            {
                var boxCollider = button.GetComponent<BoxCollider>();
                if (boxCollider != null)
                {
                    boxCollider.enabled = false;
                }
            }
        }
    }
}
