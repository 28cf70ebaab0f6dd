/*
 * Bootstraps the application from a MonoBehaviour. Awake picks a resource loader from LoadType,
 * counts the launch, hides every child page, optionally shows a splash screen and builds two
 * notification queues. Start adds the loading page, requests news, gets the navigation controller
 * from the subclass, hands it to the loader and opens an analytics session. The splash screen's
 * hide event leads to OnAppStarted, which runs the start page. Focus and pause events end and
 * restart analytics sessions and run a pending store-return action.
 */
using UnityEngine;
using Assets.CyneTec.Unity3D.Analytics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Loading;
using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Pages.ResourcesLoader;
using Assets.CyneTec.Unity3D.SplashScreen;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using Assets.CyneTec.Unity3D.LocalStorage;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.RateApplication;
using System;
using Assets.CyneTec.Unity3D.Media;
using Assets.CyneTec.Unity3D.PromoCode;

namespace Assets.CyneTec.Unity3D.Application
{
    /// <summary>
    /// Subclasses supply the navigation controller and button factories; the Inspector fields
    /// choose which pages, popups and notifications the startup sequence uses.
    /// </summary>
    public abstract class EntryPointBase : MonoBehaviour
    {
        /// <summary>
        /// Any value other than StreamingAssets or Bytes falls back to ResourcesLoaderDefault in
        /// InitResourcesLoader.
        /// </summary>
        public enum ResourcesLoadType
        {
            Default,
            Bytes,
            StreamingAssets
        }

        public enum LoadPage
        {
            Scrolling,
            LoadingPage
        }
        public enum GoBackType
        {
            DefaultType, 
            ChildrenButtonBackType,
            NavigateToType
        }
        // тип загрузки navigateto
        public static LoadPage NavigateToLoadingType = LoadPage.LoadingPage;
        // название приложения из двух букв
        public string ShortName;
        // название билда бесплпатнй/полной (full/free)
        public string BuildName;
        // полная версия - true, демо версия - false
        public bool IsFullVersion;
        // где брать новость
        public string NewsUrl = "https://notifications.example/Unity";
        /// <summary>
        /// Last path segment of the news request built in Start, e.g.
        /// NewsUrl/free/XY/notification.json for BuildName "free" and ShortName "XY".
        /// </summary>
        protected string NewsJsonFile = "notification.json";
        /// <summary>
        /// When true, Start fetches the news file and FillNotifies queues NewsHelper with priority
        /// 20 as an optional promo.
        /// </summary>
        public bool NewsNotify = true;
        // использовать ли экран оценки приложения
        public bool RateAppNotify = true;
        public bool ShowExternalLinks = true;
        public bool ShowGetFullVersionModularioPopup = true;
        // префаб оценки приложения
        public GameObject RateUsPrefab;
        public bool ShowPromotion;
        // использовать ли активацию по ключу
        public bool UseActivationCode;

        public bool ShowModularioPromo;
        public GameObject ModularioPopUpPrefab;

        /// <summary>
        /// Включить возможность полного прохождения AllInOne игр
        /// </summary>
        public bool ChechAllInOneSubscription;

        // префаб загружаемой страницы при старте приложения
        public GameObject LoadingSplashScreenPrefab;
        //показывать ли кнопку назад.
        [HideInInspector]
        public bool BackNavigationByEscape = true;

        // страница загрузки
        public static GameObject Loading;
        // префаб страницы с PIN кодом
        public GameObject ChildLockPrefab;
        // префаб страницы с другими играми
        public GameObject MoreGamesPrefab;
        // префаб страницы с изображением и кнопкой
        public GameObject ImagePopUpPrefab;
        // префаб страницы всплытия с вводом данных
        public GameObject InputPopUpPrefab;
        // префаб страницы всплывающего окна
        public GameObject PopUpPrefab;
        // префаб страницы настроек
        public GameObject SettingsPrefab;
        // показывать ли экран загрузки (тьачки)
        public bool ShowSplashScreen;
        // префаб страницы загрузки (тьачки)
        public GameObject SplashScreenPrefab;

        //Способ загрузки ресурсов
        public ResourcesLoadType LoadType;

        //Страница загрузки (тьачки)
        protected SplashScreenPageBase SplashScreen;

        //остальные страницы
        protected NavigationControl[] _allPages;

        /// <summary>
        /// Static and created only while null, so it is shared by every instance; once one exists,
        /// a later LoadType change has no effect.
        /// </summary>
        public static ResourcesLoaderBase ResourcesLoader;
        
        /// <summary>
        /// Gets the required startup checks, while PromoNotifyManager gets the optional news and
        /// rating prompts; Awake recreates both.
        /// </summary>
        public NotifyManager InitAppNotifyManager;
        public NotifyManager PromoNotifyManager;


        public static NavigationControllerBase NavigationController;
        public static MediaPlayerBase MediaPlayer;
        public static OptionsProviderBase Options;
        public static FullVersionHelper.FullVersionHelperComponentBase FullVersionHelper;
        /// <summary>
        /// Set by SetReturnFromStoreAction and run once, a frame after the app regains focus, then
        /// cleared.
        /// </summary>
        protected Action ReturnFromStoreAction;

        /// <summary>
        /// Awake reads the splash prefab through this static reference rather than this instance,
        /// so it must be assigned before Awake runs.
        /// </summary>
        public static EntryPointBase Current;

        public LoadPage LoadTypeBase = LoadPage.LoadingPage;

        public GoBackType GoBackLoadType = GoBackType.DefaultType;

        [HideInInspector]
        public string CustomAnalyticsId;

        [HideInInspector]
        public List<string> Promos;

        // сигнал того, что загрузка прошла успешно
        public Action AppStarted;

		protected virtual void Awake() 
		{
            InitResourcesLoader();
            // считаем, что при каждом запуске приложения - даже при тытье на иконку приложения - мы увеличиваем счётчик запуска приложения.
            Options.LaunchCount++;

            // Passing true also collects inactive pages; they are gathered before the splash is
            // added, so the splash object is not deactivated with them.
            _allPages = gameObject.GetComponentsInChildren<NavigationControl>(true);

            foreach (var page in _allPages)
            {
                page.gameObject.SetActive(false);
            }

            if (ShowSplashScreen)
            {
                var go = gameObject.AddChild (Current.SplashScreenPrefab, true);
                SplashScreen = go.GetComponent<SplashScreenPageBase>();

                // The handler is attached before OnSplashScreenStarted, which calls StartHide at
                // once, so the hide event cannot fire unobserved.
                SplashScreen.StartHideEvent += OnFinishHideSplashScreen;
                OnSplashScreenStarted();
            }

            InitNotifySystem();
            // Screens 800 pixels wide or narrower drop one quality level, e.g. width 720 lowers it
            // and 1024 leaves it.
            if (Screen.width <= 800)
                QualitySettings.DecreaseLevel();
		}

        protected virtual void InitResourcesLoader()
        {
            if (ResourcesLoader == null)
            {
                switch (LoadType)
                {
                    case ResourcesLoadType.StreamingAssets:
                        ResourcesLoader = new ResourcesLoaderStreamingAssets();
                        break;

                    case ResourcesLoadType.Bytes:
                        ResourcesLoader = new ResourcesLoaderBytes();
                        break;

                    default:
                        ResourcesLoader = new ResourcesLoaderDefault();
                        break;
                }

            }
        }

        /// <summary>
        /// Runs in the editor when Inspector values change, so the static loader can already exist
        /// when play starts and Awake then keeps it.
        /// </summary>
        protected virtual void OnValidate()
        {
            InitResourcesLoader();  
        }

	    /// <summary>
	    /// NavigationController must come from the subclass's InitNavigationController before it is
	    /// passed to the loader, so the order of these calls matters.
	    /// </summary>
	    protected virtual void Start()
	    {
	        if (LoadingSplashScreenPrefab != null)
	        {
                // The loading page is parented to this object with unit scale and zero local
                // position before its Init runs.
                Loading = Instantiate(LoadingSplashScreenPrefab);
	            Loading.transform.SetParent(transform);
	            Loading.name = "Loading Page";
	            Loading.transform.localScale = Vector3.one;
	            Loading.transform.localPosition = Vector3.zero;
	            Loading.GetComponent<LoadingPageSplashScreenBase>().Init();
	        }

            if (NewsNotify)
            {
                // The coroutine runs on this component, and the helper gets this instance.
                StartCoroutine(NewsHelper.Instance.FetchNotification(NewsUrl + "/" + BuildName + "/" + ShortName + "/" + NewsJsonFile, this));
            }
	        InitNavigationController();
            ResourcesLoader.SetNavigationController(NavigationController);
            InitAnalytics();
	    }

        protected virtual void Update()
        {
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// Only regaining focus while an action is pending does anything; losing focus is ignored.
        /// </summary>
        protected virtual void OnApplicationFocus(bool focusStatus)
        {
            if (focusStatus && ReturnFromStoreAction != null)
                StartCoroutine(ReturnFromStoreActionWithDelay());
        }

        IEnumerator ReturnFromStoreActionWithDelay()
        {
            // The action runs one frame later, then is cleared so each SetReturnFromStoreAction
            // call runs at most once.
            yield return new WaitForEndOfFrame();
            ReturnFromStoreAction.Invoke();
            ReturnFromStoreAction = null;
        }

        /// <summary>
        /// Pausing ends the analytics session; resuming starts a new one through InitAnalytics.
        /// </summary>
        protected virtual void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                // стоп проигрвания флурри сессии
                StopAnalyticsSession();
            }
            else
            {
                InitAnalytics();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            FlurryAgent.Instance.setContinueSessionMillis(1);
			StopAnalyticsSession();
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Both managers must exist before FillNotifies adds to their Notifies lists, and Init runs
        /// only after they are filled.
        /// </summary>
        private void InitNotifySystem()
        {
            InitAppNotifyManager = new NotifyManager();
            PromoNotifyManager = new NotifyManager();

            FillNotifies();

            InitAppNotifyManager.Init();
            PromoNotifyManager.Init();
        }

        /// <summary>
        /// Example: a free build with news and rating on puts CheckForFullHelper (50, Required) in
        /// the startup manager, and NewsHelper (20) and RateThisAppHelper (10) in the promo
        /// manager. Activation is queued only for full builds that use codes and that the native
        /// plugin reports as not activated.
        /// </summary>
        protected virtual void FillNotifies()
        {
            if (!IsFullVersion)
            {
                InitAppNotifyManager.Notifies.Add(new Assets.CyneTec.Unity3D.CheckForFull.CheckForFullHelper()
                {
                    Priority = 50,
                    Status = NotifyStatus.Required
                });
            }

            if (IsFullVersion && UseActivationCode)
            {
                bool activeted = new NativePluginFactory().GetNativePlugin().IsActivatedByPromoCode();
                if (!activeted)
                {
                    InitAppNotifyManager.Notifies.Add(new ActivationHelper()
                    {
                        Priority = 50,
                        Status = NotifyStatus.Required
                    });
                }
            }

            if (NewsNotify)
            {
                NewsHelper.Instance.Priority = 20;
                NewsHelper.Instance.Status = NotifyStatus.Optional;
                PromoNotifyManager.Notifies.Add(NewsHelper.Instance);
            }

            if (RateAppNotify)
            {
                PromoNotifyManager.Notifies.Add(new RateThisAppHelper()
                {
                    Priority = 10,
                    Status = NotifyStatus.Optional
                });
            }
        }

		/// <summary>
		/// A non-empty CustomAnalyticsId takes precedence over AppData's id; an id that is not null
		/// but is not 20 characters long logs an error and requests quit.
		/// </summary>
		protected virtual void InitAnalytics()
		{
            Debug.Log("################## Start Analytics Session");
			var analyticsId = string.IsNullOrEmpty(CustomAnalyticsId) ? AppData.GetAnalyticsId() : CustomAnalyticsId;
            if (analyticsId != null && analyticsId.Length != 20)
            {
                Debug.LogError("Incorrect Flurry key:" + analyticsId);
                UnityEngine.Application.Quit();
            }
            FlurryAgent.Instance.onStartSession(analyticsId);
		}	

		/// <summary>
		/// With the splash enabled this is reached through OnFinishHideSplashScreen; the start page
		/// runs before AppStarted subscribers are told.
		/// </summary>
		public virtual void OnAppStarted()
		{
            NavigationController.RunStartPage();

            if (AppStarted != null)
                AppStarted();
		}

        /// <summary>
        /// Инициализация объекта который будет вести навигацию по страницам
        /// </summary>
        public abstract NavigationControllerBase InitNavigationController();
        public abstract UIButtonSimpleBase CreateUiButtonSimple(GameObject gameObject);
        public abstract UIButtonLockableBase CreateUiButtonLockable(GameObject gameObject);
        public abstract void SetStartPage(GameObject startPageGo);
        
		protected virtual void StopAnalyticsSession()
		{
            Debug.Log("################## Stop Analytics Session");
			FlurryAgent.Instance.onEndSession();
		}		

        protected virtual void OnFinishHideSplashScreen()
        {
            // после того как спрятали заставку
            // надо позвать события - старта игры
            OnAppStarted();
        }

        /// <summary>
        /// Hiding starts as soon as the splash appears; overrides can delay StartHide to keep it
        /// visible longer.
        /// </summary>
        protected virtual void OnSplashScreenStarted()
        {
            // заставка показалась, теперь надо спрятать, чтобы загрузить страницы
            SplashScreen.StartHide();
        }

        public virtual void Log(string text)
        {
            Debug.Log(text);
        }

        /// <summary>
        /// The download runs as a coroutine on this component, so Unity stops it if the GameObject
        /// is deactivated or destroyed.
        /// </summary>
        public void BackgroundLoadImage(string imageUrl, Action<Texture> action)
        {
            StartCoroutine(LoadImage(imageUrl, action));
        }

        /// <summary>
        /// The callback gets the texture only when headers came back, a Content-Type header exists
        /// and it contains "image"; with a null action or no headers, the final error is logged
        /// instead.
        /// </summary>
        private IEnumerator LoadImage(string imageUrl, Action<Texture> action)
        {
            var loader = new WWW(imageUrl);
            yield return loader;

            if (action != null && loader.responseHeaders.Count > 0)
            {
                // Header names are compared in lower case, so "Content-Type" and "content-type"
                // both match.
                var header = loader.responseHeaders.Keys.FirstOrDefault(key => key.ToLower() == "content-type");
                if (string.IsNullOrEmpty(header))
                {
                    Debug.LogError("News: content-type not found!!");
                    yield break;
                }
                if (!loader.responseHeaders[header].Contains("image"))
                {
                    Debug.LogError("News: image in content-type not found!!");
                    yield break;
                }

                action(loader.texture);
                yield break;
            }

            Debug.LogError("News: Can not download image!!");
        }

        /// <summary>
        /// Replaces any pending action, so only the latest one runs the next time focus returns.
        /// </summary>
        public void SetReturnFromStoreAction(Action action)
        {
            ReturnFromStoreAction = action;
        }
    }
}
