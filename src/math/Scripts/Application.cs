/*
 * Builds the app-wide services when the scene wakes: shared options, the media player, the
 * full-version helper and localization. The steps run in a fixed order because later ones read
 * earlier ones. EntryPointBase.Current and AppOptions must exist before SetTargetAppLanguage and
 * SettingLocalize read them. The Leapfrog start page is chosen before base.Awake. When resources
 * load from bytes, Awake assigns the atlas textures and picks the loading-page mode, and Start
 * then loads assets through the loading page. SetTargetAppLanguage can be called again later to
 * switch language and refresh every localizer and lockable button.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.CheckForFull;
using Assets.CyneTec.Unity3D.FullVersionHelper;
using Assets.CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;
using Assets.CyneTec.Unity3D.Media;
using Assets.CyneTec.Unity3D.NGUI.Application;
using Assets.CyneTec.Unity3D.NGUI.FullVersionHelper;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Pages.NGUI.ResourcesLoader;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.PromoCode;
using math.Scripts.Pages.Settings;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace math.Scripts
{
    public class Application : ApplicationBase
	{
		public Material ButtonsMaterial;
		public Material RewardsMaterial;

		public static MediaPlayer AppMediaPlayer;

		public static OptionsProvider AppOptions;

		private MonoBehaviourLockalizer[] _monoBehaviourLockalizers;

		public AppLocalizer AppLocalizer;

		public GameObject GameMenu;

		private const string ButtonsAtlasPath = "Graphics/SettingsBar/SettingsBarAtlas";
		private const string RewardsAtlasPath = "Graphics/Rewards/RewardsMenu/RewardsAtlas";

        public string LocalizedSoundPath = "Default";

	    public string ChildlockLanguage = "Default";

        public bool LeapFrog
		{
			// True only for the two exact build names; any other BuildName leaves the start page
			// untouched.
			get { return BuildName == "leapfrogFull" || BuildName == "leapfrogFree"; }
		}

		protected override void Awake()
		{	
			// Set first because SetTargetAppLanguage and SettingLocalize both read Current.
			EntryPointBase.Current = this;

			// Created before SetTargetAppLanguage, which reads and writes AppLanguage here;
			// NotificationBase then gets the same options object.
			AppOptions = new OptionsProvider();
			EntryPointBase.Options = AppOptions;

            // Created before SetTargetAppLanguage so that ReloadNumbersSounds finds a player and
            // sets the numbers language.
            AppMediaPlayer = new MediaPlayer(gameObject, "Sounds/");

			NotificationBase.Options = EntryPointBase.Options;

		    SetTargetAppLanguage();

			EntryPointBase.FullVersionHelper = new FullVersionHelperBase();

		    SettingLocalize();

            if (LeapFrog)
            {
                // Assigned before base.Awake runs so the Leapfrog builds use GameMenu's page as
                // StartPage.
                StartPage = GameMenu.GetComponent<PageBase>();
            }

			base.Awake();

			// Bytes loading switches to the loading-page mode that Start checks, and fills the two
			// shared materials from the loader.
			if (LoadType == ResourcesLoadType.Bytes)
			{
				LoadTypeBase = LoadPage.LoadingPage;

			    LoadAtlas();
			}
		}

        /// <summary>
        /// An explicit language is stored in both the options and the localizer. Without one, a
        /// saved non-default language is reused. If the options still hold the default, the system
        /// language is used when supported, else English, and the choice is saved; for example, an
        /// unsupported system language ends up as "English". All localizers and buttons are then
        /// refreshed.
        /// </summary>
        public void SetTargetAppLanguage(string newAppLanguage = null)
        {
            if (!string.IsNullOrEmpty(newAppLanguage))
            {
                AppOptions.AppLanguage = newAppLanguage;
                AppLocalizer.SelectedLanguage = newAppLanguage;
            }
            else
            {
                if (AppOptions.AppLanguage.Equals(AppOptions.AppLanguageDefault))
                {
                    var myTargetLanguage = UnityEngine.Application.systemLanguage;

                    if (!AppLocalizer.SupportedLanguages.Contains(myTargetLanguage))
                    {
                        myTargetLanguage = SystemLanguage.English;
                    }

                    AppLocalizer.SelectedLanguage = myTargetLanguage.ToString();
                    AppOptions.AppLanguage = AppLocalizer.SelectedLanguage;
                }
                else
                {
                    AppLocalizer.SelectedLanguage = AppOptions.AppLanguage;
                }
            }

            // FindObjectsOfType returns only active objects, so localizers on inactive objects are
            // not re-initialized here.
            _monoBehaviourLockalizers = FindObjectsOfType<MonoBehaviourLockalizer>();

            foreach (var monoBehaviourLockalizer in _monoBehaviourLockalizers)
            {
                monoBehaviourLockalizer.Init();
            }

            // This helper includes inactive objects, so buttons on hidden pages also get the
            // child-lock prefab.
            var buttons = FindObjectsOfTypeAll<UIButtonLockable>();
            foreach (UIButtonLockable uiButtonLockable in buttons)
            {
                uiButtonLockable.ChildLockPrefab = Current.ChildLockPrefab;
            }

			ReloadNumbersSounds();
        }

		private void LoadAtlas()
		{
			ButtonsMaterial.mainTexture = ResourcesLoader.Load<Texture>(ButtonsAtlasPath);
			RewardsMaterial.mainTexture = ResourcesLoader.Load<Texture>(RewardsAtlasPath);
		}
		
		protected override void Start()
		{
			base.Start();

			// Only in the mode chosen in Awake for bytes loading; otherwise the loading page's
			// loader settings are left alone.
			if (LoadTypeBase == LoadPage.LoadingPage)
			{
				var resourcesLoaderSettings = Loading.GetComponent<ResourcesLoaderSettingsNGUI>();
				if (resourcesLoaderSettings != null)
				{
					resourcesLoaderSettings.InitComponentsWithoutReflection();
					resourcesLoaderSettings.LoadAssets();
					// Disabled once its assets have been loaded here.
					resourcesLoaderSettings.enabled = false;
				}
			}

			// Runs again after base.Start, resetting the player and the numbers language a second
			// time.
			ReloadNumbersSounds();
		}

	    /// <summary>
	    /// Clears the player and sets the folder prefix that MediaPlayer.PlayLocalizedSound puts
	    /// before each voice clip; it does nothing before the player exists.
	    /// </summary>
	    private void ReloadNumbersSounds()
	    {
            if (AppMediaPlayer != null)
            {
                AppMediaPlayer.Clear();
                AppOptions.NumbersLanguage = LocalizedSoundPath;
            }
        }

        private void SettingLocalize()
        {
            // If the localizer still holds its default values, no language-specific overrides are
            // applied.
            if (AppLocalizer.IsDefaultValues()) return;

            if (AppLocalizer.GetCurrentLanguage() == SystemLanguage.Russian)
            {
                // For Russian, promotion, rate prompts and the full-version popup are turned off,
                // and the activation and demo-warning dialogs get Russian texts.
                Current.ShowPromotion = false;
                Current.RateAppNotify = false;
                Current.ShowGetFullVersionModularioPopup = false;

                //ActivationHelper
                ActivationHelper.Title = "Пожалуйста, активируйте приложение";
                ActivationHelper.Message = "Код активации";
                ActivationHelper.OkText = "Активировать";
                ActivationHelper.InvalidTitle = "Неверный код активации";
                ActivationHelper.InvalidMessage = "Неверный код активации";
                ActivationHelper.ExpiredTitle = "Код активации просрочен";
                ActivationHelper.ExpiredMessage = "Код активации просрочен";
                ActivationHelper.CorrectTitle = "Успешно активировано!";
                ActivationHelper.CorrectMessage = "Успешно активировано!";

                CheckForFullHelper.TitleText = "Внимание";
                CheckForFullHelper.MessageText = "Вы уверены, что хотите открыть Демо версию, вместо Полной версии?";
                CheckForFullHelper.OkText = "Ой, я хотел открыть Полную версию";
                CheckForFullHelper.CanselText = "Да";
            }
        }

        /// <summary>
        /// Walks the root objects of every loaded scene and gathers matching components in their
        /// children, inactive ones included; scenes not yet loaded are skipped, and an empty list
        /// is returned if nothing matches.
        /// </summary>
        private static List<T> FindObjectsOfTypeAll<T>()
        {
            var results = new List<T>();
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                var s = SceneManager.GetSceneAt(i);
                if (!s.isLoaded)
                {
                    continue;
                }
                var allGameObjects = s.GetRootGameObjects();
                foreach (var go in allGameObjects)
                {
                    results.AddRange(go.GetComponentsInChildren<T>(true));
                }
            }
            return results;
        }
	}
}
