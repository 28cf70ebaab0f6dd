/*
 * Base class for the pages of a Unity UI, plus the button bases the pages use. OnNavigatedTo loads
 * the page's assets through an optional ResourcesLoaderSettingsBase found in Awake. It then pads
 * the remaining load-screen time in a coroutine before marking the page active and raising
 * OnPageLoaded. OnNavigatedFrom and OnNavigatedFromCompleted unload those assets at one of two
 * points chosen by the settings. Each frame the page turns Escape into back navigation or a
 * promotion, and the CreatePopUp methods parent popup prefabs under the page and record them in
 * PopUps. The lockable button keeps one child-lock banner in static fields shared by all its
 * instances and raises Click from a timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.ChildLock;
using Assets.CyneTec.Unity3D.Pages.ResourcesLoader;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.Promotions;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages
{

    public abstract class NavigationControl : MonoBehaviour
    {
        /// <summary>
        /// True only from the end of the load wait in OnOnPageLoaded until OnNavigatedFrom; hidden
        /// in the Inspector because code sets it.
        /// </summary>
        [HideInInspector]
        public bool IsActiv;

        /// <summary>
        /// Null when the GameObject has no such component, and then every load and unload step does
        /// nothing; it is filled in Awake, so it is null before Awake runs.
        /// </summary>
        private ResourcesLoaderSettingsBase _resourcesLoaderSettings;
        public readonly List<PopUpBase> PopUps = new List<PopUpBase>();

        /// <summary>
        /// Minimum seconds from OnNavigatedTo to OnPageLoaded, with the asset load time counted
        /// inside it; a negative value is reset to 1 at navigation.
        /// </summary>
        public float WaitTimeLoadScreen = 1.0f;

        public event EventHandler OnPageLoaded;

        protected NavigationControl()
        {
        }

        /// <summary>
        /// Runs at the end of Wait; the event is copied into a local so that the null check and the
        /// call use the same delegate.
        /// </summary>
        protected virtual void OnOnPageLoaded()
        {
            IsActiv = true;
            EventHandler onPageLoaded = OnPageLoaded;
            if (onPageLoaded != null) onPageLoaded(this, EventArgs.Empty);
        }

        public virtual void OnNavigatedTo(object arg)
        {
            if (WaitTimeLoadScreen < 0) WaitTimeLoadScreen = 1.0f;
            DateTime startTime = DateTime.Now;
            LoadTexturesAndMaterials();
            DateTime endTime = DateTime.Now;
            // Example: with WaitTimeLoadScreen 1.0 and a load that takes 0.3 s, secondsForWaiting
            // is 0.7; a 1.4 s load gives -0.4, which takes the else branch and waits zero seconds.
            float loadSeconds = (float) (endTime - startTime).TotalSeconds;
            float secondsForWaiting = WaitTimeLoadScreen - loadSeconds;
            if (secondsForWaiting > 0)
            {
                StartCoroutine(Wait(secondsForWaiting));
            }
            else
            {
                // Still goes through the coroutine, so OnPageLoaded fires after the end of a frame
                // and not inside this call.
                StartCoroutine(Wait(0));
            }
        }

        public virtual void OnNavigatedToCompleted()
        {
            if (EntryPointBase.FullVersionHelper != null && EntryPointBase.FullVersionHelper.NeedToShowModularioBanner)
            {
                EntryPointBase.FullVersionHelper.ShowModularioBanner(null, false);
            }
        }

        public virtual void OnNavigatedFrom()
        {
            IsActiv = false;
            // Exactly one of the two leave steps unloads: this one when the settings do not defer
            // unloading to OnNavigatedFromCompleted, that one when they do.
            if (_resourcesLoaderSettings != null && !_resourcesLoaderSettings.UnloadOnNavigateFromCompleted)
            {
                UnLoadTextures();
            }
        }

        public virtual void OnNavigatedFromCompleted()
        {
            if (_resourcesLoaderSettings != null && _resourcesLoaderSettings.UnloadOnNavigateFromCompleted)
            {
                UnLoadTextures();
            }
            // Runs on every completed leave, even without a settings component, so assets left
            // unreferenced after the unload are freed.
            Resources.UnloadUnusedAssets();
        }

        protected virtual void LoadTexturesAndMaterials()
        {
            // When the settings component loads on enable, loading is left to it and this step
            // does nothing.
            if (_resourcesLoaderSettings == null || _resourcesLoaderSettings.LoadOnEnable) return;
            _resourcesLoaderSettings.LoadAssets();
        }

        protected virtual void UnLoadTextures()
        {
            // Mirrors the load check: a settings component that unloads on disable handles
            // unloading itself.
            if (_resourcesLoaderSettings == null || _resourcesLoaderSettings.UnloadOnDisable) return;
            _resourcesLoaderSettings.UnloadAssets();
        }

        private IEnumerator Wait(float secondsForWaiting)
        {

            yield return new WaitForSeconds(secondsForWaiting);
            // Resumes after the frame has rendered, so the page is drawn once before it is marked
            // loaded.
            yield return new WaitForEndOfFrame();
            OnOnPageLoaded();
        }

        protected virtual void Start()
        {
        }

        protected virtual void Awake()
        {
            // Must run before OnNavigatedTo; a subclass that overrides Awake without calling base
            // leaves this null, and then no assets load or unload.
            _resourcesLoaderSettings = GetComponent<ResourcesLoaderSettingsBase>();
        }

        protected virtual void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
            {
                // At the root of the back stack, Escape shows a promotion instead of going back
                // when one is enabled, and it clears BackNavigationByEscape so that later Escapes
                // here skip GoBack until that flag is set again.
                if (!EntryPointBase.NavigationController.CanGoBack())
                {
                    if(EntryPointBase.Current.ShowPromotion || EntryPointBase.Current.ShowModularioPromo)
                    {
                        EntryPointBase.Current.BackNavigationByEscape = false;
                        new PromotionsHelper().PreparePromotion(this);
                        return;
                    }
                }

                if (EntryPointBase.Current.BackNavigationByEscape)
                {
                    GoBackLoadingType();
                }
            }
        }

        void GoBackLoadingType()
        {
            EntryPointBase.NavigationController.GoBack();
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Parents the shared popup prefab under this page and resets its local scale and position
        /// so it sits at the page origin at its own size; the returned component is null if the
        /// prefab has no TextPopUpBase.
        /// </summary>
        public virtual TextPopUpBase CreatePopUp()
        {
            GameObject go = gameObject.AddChild(EntryPointBase.Current.PopUpPrefab);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            var res = go.GetComponent<TextPopUpBase>();
            PopUps.Add(res);
            return res;
        }

        /// <summary>
        /// Same steps as CreatePopUp, using the image popup prefab.
        /// </summary>
        public virtual ImagePopUpBase CreateImagePopUp()
        {
            GameObject go = gameObject.AddChild(EntryPointBase.Current.ImagePopUpPrefab);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            var res = go.GetComponent<ImagePopUpBase>();
            PopUps.Add(res);
            return res;
        }

        /// <summary>
        /// Same steps as CreatePopUp, using the input popup prefab.
        /// </summary>
        public virtual InputPopUpBase CreateInputPopUp()
        {
            GameObject go = gameObject.AddChild(EntryPointBase.Current.InputPopUpPrefab);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            var res = go.GetComponent<InputPopUpBase>();
            PopUps.Add(res);
            return res;
        }

        /// <summary>
        /// Same steps as the other creators, but the caller supplies the prefab.
        /// </summary>
        public virtual SimpleImagePopUpBase CreateSimpleImagePopUp(GameObject prefab)
        {
            GameObject go = gameObject.AddChild(prefab);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            var res = go.GetComponent<SimpleImagePopUpBase>();
            PopUps.Add(res);
            return res;
        }
    }

    public class UIButtonLockableBase : UIButtonSimpleBase
    {
        /// <summary>
        /// These are static, so all lockable buttons share at most one banner, and the owner field
        /// records which button it currently serves.
        /// </summary>
        protected static UIChildLockBannerBase _currentBanner; // сейчас активный баннер
        protected static GameObject _ownerOfBanner; // текущий хозяин баннера
        protected static GameObject _pressedButton; // нажатая кнопка

        /// <summary>
        /// Created only in Start when UseChildLock is set, and null otherwise.
        /// </summary>
        protected Timer.DispatcherTimer _unlockTimer;
        public bool ShowBanner = true;
        public bool UseChildLock = false;
        public GameObject ChildLockPrefab;
        /// <summary>
        /// Timer interval in milliseconds; 2000 gives a two-second wait before the tick raises
        /// Click.
        /// </summary>
        public int UnlockHoldMilliseconds = 2000;
        public Vector2 ChildLockBannerShift;

        protected virtual void Start()
        {
            if (!UseChildLock) return;
            if (ChildLockPrefab == null)
            {
                ChildLockPrefab = EntryPointBase.Current.ChildLockPrefab;
            }

            // Reuses a timer already on the GameObject instead of adding a second one.
            _unlockTimer = gameObject.GetComponent<Timer.DispatcherTimer>() ?? gameObject.AddComponent<Timer.DispatcherTimer>();
            _unlockTimer.Interval = new TimeSpan(0, 0, 0, 0, UnlockHoldMilliseconds);
            // On each tick the timer raises Click, stops so that it fires only once, and removes
            // the shared banner.
            _unlockTimer.Tick += (sender, e) =>
            {
                HandleUsersAction();
                _unlockTimer.Stop();
                DestroyBanners();
            };
        }

        /// <summary>
        /// Losing enable mid-hold cancels the press and removes the shared banner when this button
        /// holds it, so no banner outlives its button.
        /// </summary>
        protected override void OnDisable()
        {
            if (!UseChildLock) return;
            Unpress();
            if (_ownerOfBanner == gameObject) DestroyBanners();
        }

        void OnApplicationFocus(bool focusStatus)
        {
            // Losing application focus cancels the press and removes the banner whichever button
            // owns it, unlike OnDisable, which removes only this button's banner.
            if (!UseChildLock) return;
            if (!focusStatus)
            {
                Unpress();
                DestroyBanners();
            }
        }

        /// <summary>
        /// Makes this button the banner's owner. It creates a banner if none exists; if another
        /// button owns the banner, it rebuilds or reattaches it; if this button already owns it, it
        /// restarts it.
        /// </summary>
        protected void TuneBanner()
        {
            if (_currentBanner == null && ShowBanner) // если баннер отсутствует
            {
                _currentBanner = gameObject.AddChild(ChildLockPrefab).GetComponent<UIChildLockBannerBase>();
                _currentBanner.Show(this);
                _currentBanner.gameObject.layer = ChildLockPrefab.layer;
            }
            else if (_currentBanner != null && _ownerOfBanner != gameObject && ShowBanner) // если есть баннер и его владелец не я
            {
                // A banner built from a different banner type is replaced, so the banner always
                // matches the current owner's prefab type.
                if (_currentBanner.GetType() != ChildLockPrefab.GetComponent<UIChildLockBannerBase>().GetType())
                {
                    DestroyBanners();
                    _currentBanner = gameObject.AddChild(ChildLockPrefab).GetComponent<UIChildLockBannerBase>();
                    _currentBanner.Show(this);
                }
                else
                {
                    _currentBanner.Reattach(this); // перевести баннер на себя
                }
            }
            else if (_currentBanner != null && _ownerOfBanner == gameObject) // если есть баннер и его владелец я
            {
                // This branch does not check ShowBanner, so a banner this button owns is restarted
                // even when ShowBanner is false.
                _currentBanner.Restart(this); // перезапустить
            }

            // Set on every path, even when ShowBanner is false and no banner exists.
            _ownerOfBanner = gameObject;

        }

        protected virtual void Press()
        {
        }

        protected virtual void Unpress()
        {
        }

        protected virtual void FinishBanner()
        {
        }

        protected void DestroyBanners()
        {
            if (_currentBanner != null)
            {
                // Deactivating first hides the banner at once, because Destroy removes the object
                // only at the end of the frame; both statics are then cleared so the next
                // TuneBanner builds a new banner.
                _currentBanner.gameObject.SetActive(false);
                Destroy(_currentBanner.gameObject);
                _currentBanner = null;
                _ownerOfBanner = null;
            }
        }
    }

    public class UIButtonSimpleBase : MonoBehaviour
    {
        public event EventHandler Click;

        /// <summary>
        /// Lockable buttons call this from their timer tick; the local copy keeps the null check
        /// and the call on the same delegate.
        /// </summary>
        protected virtual void HandleUsersAction()
        {
            EventHandler click = Click;
            if (click != null) click(this, EventArgs.Empty);
        }

        protected virtual void OnDisable()
        {
        }
    }

    /// <summary>
    /// Runs in edit mode too, so OnDisable and OnApplicationPause also fire in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class UIImageButtonSimpleBase : MonoBehaviour
    {
        public bool SetSourceSize;

        [HideInInspector] public string PressedSpriteName;

        [HideInInspector] public string NormalSpriteName;

        protected virtual void OnPress(bool pressed)
        {
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Resuming from pause (pauseStatus false) resets the button to unpressed, so a press
            // held when the app paused does not stay down.
            if (!pauseStatus) OnPress(false);
        }

        void OnDisable()
        {
            // A disabled button is always returned to its unpressed state.
            OnPress(false);
        }
    }
}
