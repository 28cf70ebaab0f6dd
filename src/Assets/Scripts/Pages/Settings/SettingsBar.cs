/*
 * Slides a settings panel in from the right edge and back out, as a popup whose contents
 * subclasses fill. Enabling the object runs InitHelper, which instantiates the application's
 * settings prefab, registers the four control prefabs with its SettingsHelper and sizes the panel
 * to a third of the screen. A subclass then adds controls and calls OpenBar. OpenBar and Close
 * both go through PanelShiftAnimation, whose storyboard ends in DestroySettingsBar; IsAnimate
 * stays set for that span so button clicks are ignored. Disabling tears down the prefab, popup and
 * storyboard, so the next enable builds a fresh list.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.Settings;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;

namespace Assets.Scripts.Pages.Settings
{
    public class SettingsBar : PopUpBase
    {
        #region Publics
        /// <summary>
        /// Full-screen catcher behind the panel, shown after OpenBar only in the full version; a
        /// click outside a slide navigates back.
        /// </summary>
        public UIButtonSimple BackGroundPageButton;
        public GameObject ButtonTitlePrefab;
        public GameObject DoneButtonPrefab;
        public GameObject RadioButtonGroupPrefab;
        public GameObject SettingsLabelPrefab;
        public GameObject BuyFullPopUpPrefab;
        #endregion

        #region Protecteds
        /// <summary>
        /// Replaced on every InitHelper and nulled in OnDisable, so it is valid only while the
        /// object is enabled.
        /// </summary>
        protected SettingsHelper SettingsHelper;
        /// <summary>
        /// True from the start of a slide until DestroySettingsBar runs; click handlers return
        /// early while it is set.
        /// </summary>
        protected bool IsAnimate;        
        #endregion

        #region Privates
        private GameObject _settingsPrefab;
        /// <summary>
        /// Off-screen X of the panel, computed in InitHelper; OnDisable snaps the panel back here.
        /// </summary>
        private float _settingsBarDefaultPosition;
        private float _settingsBarFinishPosition;
        private readonly TimeSpan _barAnimationTime = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Added on the first slide with IsDestroyOnStop set; OnDisable destroys it if it is still
        /// present.
        /// </summary>
        private Storyboard _storyBoard;
        private Transform _cashTransform;
        private GameObject _buyFullPopUp;
        #endregion

        void OnEnable()
        {
            InitHelper();
            _cashTransform = transform;
        }

        /// <summary>
        /// Undoes what OnEnable and OpenBar built: the panel goes back off-screen, the background
        /// button is hidden, the flag is cleared and the instantiated prefab is destroyed.
        /// </summary>
        void OnDisable()
        {
            if (_storyBoard != null)
                Destroy(_storyBoard);
            gameObject.SetActive(false);
            _cashTransform.localPosition = new Vector3(_settingsBarDefaultPosition,0,0);
            BackGroundPageButton.gameObject.SetActive(false);
            IsAnimate = false;
            SettingsHelper = null;
            Destroy(_settingsPrefab);
            if(_buyFullPopUp != null)
                Destroy(_buyFullPopUp);
        }

        /// <summary>
        /// Overrides the base Awake without calling it, so any base setup there is skipped.
        /// </summary>
        protected override void Awake()
        {
            //do nothing
        }

        protected override Transform ObjectForOpenCloseAnimation
        {
            get { return transform; }
        }

        protected override void Start()
        {
            base.Start();
            // Ignored mid-slide so navigation cannot start while the panel is moving.
            BackGroundPageButton.Click += (a, b) =>
                                              {
                                                  if (IsAnimate)
                                                      return;
                                                  ApplicationBase.NavigationController.GoBack();
                                              };
        }
        /// <summary>
        /// Открытие панельки с настройками
        /// </summary>
        protected void OpenBar()
        {
            if (IsAnimate)
                return;
            // closing is false, so the panel stays active when the slide finishes.
            PanelShiftAnimation(_settingsBarDefaultPosition, _settingsBarFinishPosition, false);
            // Without the full version the background button stays hidden and the purchase popup
            // is shown instead.
            if(ApplicationBase.Current.IsFullVersion)
                BackGroundPageButton.gameObject.SetActive(true);
            else
            {
                ShowBuyFullPopUp();
            }
        }
        /// <summary>
        /// Покупка полной версии
        /// </summary>
        private void ShowBuyFullPopUp()
        {
            // Attached to the panel's parent, so it sits beside the panel rather than inside it.
            _buyFullPopUp = NGUITools.AddChild(_cashTransform.parent.gameObject, BuyFullPopUpPrefab);
            if (_buyFullPopUp != null)
            {
                var buyFullPopUp = _buyFullPopUp.GetComponent<BuyFullPopUp>();
                buyFullPopUp.ButtonBuyFull.Click += (sender, args) => Close(null);
            }
        }
        /// <summary>
        /// Закрытие страницы с настройками
        /// </summary>
        /// <param name="onComplete">Дествие, после закрытия</param>
        public override void Close(Action onComplete)
        {
            if (_buyFullPopUp != null)
                Destroy(_buyFullPopUp);
            // When idle, this slides the panel out and hides it at the end; if a slide is running,
            // the panel is hidden at once without a closing slide.
            if (!IsAnimate)
                PanelShiftAnimation(_settingsBarFinishPosition, _settingsBarDefaultPosition,true);
            else
            {
                SettingsHelper.SettingsList.OnReposition();
                DestroySettingsBar(true);
            }
        }
        #region Privates Metods
        private void InitHelper()
        {
            // Clears the children of an earlier build so the settings list is not created twice.
            if (_settingsPrefab != null)
                gameObject.RemoveAllChild();
            _settingsPrefab = null;
            SettingsHelper = null;
            _settingsPrefab = NGUITools.AddChild(gameObject, ApplicationBase.Current.SettingsPrefab);
            SettingsHelper = _settingsPrefab.GetComponent<SettingsHelper>();
            // Maps each control type that AddControl may request to its prefab; Dictionary.Add
            // throws if a type is already registered.
            SettingsHelper._prefabsDictionary.Add(typeof(TitleButton), ButtonTitlePrefab);
            SettingsHelper._prefabsDictionary.Add(typeof(DoneButton), DoneButtonPrefab);
            SettingsHelper._prefabsDictionary.Add(typeof(RadioButtonGroup), RadioButtonGroupPrefab);
            SettingsHelper._prefabsDictionary.Add(typeof(SettingsLabel), SettingsLabelPrefab);
            // UIStretch is disabled so the manual size set below is not overwritten.
            SettingsHelper.Background.GetComponent<UIStretch>().enabled = false;
            SettingsHelper.Background.width = (int) (Screen.width/3f);
            SettingsHelper.Background.height = Screen.height;
            // Example: a Screen.width of 1200 gives a width of 400 and a half of 200, so the
            // default X is 600 + 200 = 800 and the finish X is 600 - 200 = 400.
            var halfBackgroundWidth = SettingsHelper.Background.width/2f;
            _settingsBarDefaultPosition = Screen.width/2f + halfBackgroundWidth;
            _settingsBarFinishPosition = Screen.width/2f - halfBackgroundWidth;
        }
        /// <summary>
        /// Анимация открытия-закрытия страницы с настройками
        /// </summary>
        /// <param name="from">Позиция, с которой начинать анимацию</param>
        /// <param name="to">Позиция, при которой закончить анимацию</param>
        /// <param name="closing">Нужно ли закрыть элемент иерархии, который отвечает за панель настроек</param>
        private void PanelShiftAnimation(float from, float to, bool closing)
        {
            IsAnimate = true;
            SettingsHelper.SettingsList.OnReposition();
            if (_storyBoard == null)
            {
                _storyBoard = gameObject.AddComponent<Storyboard>();
                _storyBoard.IsDestroyOnStop = true;
            }
            var animation = new DoubleAnimation { Duration = _barAnimationTime, From = from, To = to };
            // Each tick moves the panel along X and repositions the list with it.
            animation.Tick += value =>
                                  {
                                      _cashTransform.localPosition = new Vector3((float) value, 0, 0);
                                      SettingsHelper.SettingsList.OnReposition();
                                  };
            // Completion runs DestroySettingsBar, which hides the panel only when closing is true.
            _storyBoard.Completed += (sender, args) => DestroySettingsBar(closing);
            _storyBoard.Children.Add(animation);
            _storyBoard.Begin();
        }
        /// <summary>
        /// Закрытие настроек
        /// </summary>
        /// <param name="closing">Нужно ли закрыть элемент иерархии, который отвечает за панель настроек</param>
        private void DestroySettingsBar(bool closing)
        {
            if (closing)
            {
                gameObject.SetActive(false);
                BackGroundPageButton.gameObject.SetActive(false);
            }
            IsAnimate = false;
            // SettingsHelper is null after OnDisable, so the reposition is skipped in that case.
            if(SettingsHelper != null)
                SettingsHelper.SettingsList.OnReposition();
        }
        #endregion
    }
}
