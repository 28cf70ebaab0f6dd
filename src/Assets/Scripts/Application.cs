/*
 * The app's entry component. Awake registers it as Current, creates the shared options provider
 * and full-version helper, applies Russian texts when that language is chosen, and picks the game
 * menu as start page for leapfrog builds, all before base.Awake runs. Start then creates the
 * static media player that pages use and points localized sounds at LocalizedSoundPath.
 */
using Assets.Scripts.Localizer;
using Assets.Scripts.Pages.Settings;

namespace Assets.Scripts {
	// ReSharper disable once CheckNamespace
	using CyneTec.Unity3D.Application;
	using CyneTec.Unity3D.CheckForFull;
	using CyneTec.Unity3D.FullVersionHelper;
	using CyneTec.Unity3D.Popup;
	using CyneTec.Unity3D.PromoCode;
	using UnityEngine;

	public class Application : ApplicationBase {
		public static MediaPlayer AppMediaPlayer;
		public static OptionsProvider AppOptions;
		public GameObject GameMenu;
		public string LocalizedSoundPath = "Default";
		public string ChildlockLanguage = "Default";

		public bool LeapFrog
		{
			get { return BuildName == "leapfrogFull" || BuildName == "leapfrogFree"; }
		}

		protected override void Awake () {
			// Set first because SettingLocalize writes its flags through Current.
			Current = this;

			AppOptions = new OptionsProvider();
			Options = AppOptions;
			NotificationBase.Options = Options;
			FullVersionHelper = new FullVersionHelperBase();

			SettingLocalize();

			// StartPage is replaced before base.Awake runs; only the two leapfrog build names
			// select GameMenu.
			if (LeapFrog) {
				StartPage = GameMenu;
			}

			base.Awake();
		}

		protected override void Start () {
			base.Start();

			// The media player exists only from Start on, so it is still null while Awake runs.
			AppMediaPlayer = new MediaPlayer (gameObject, "Sounds/");

			ReloadNumbersSounds ();
		}

		private void ReloadNumbersSounds () {
			// Returns early while the media player has not been created yet.
			if (AppMediaPlayer == null) {
				return;
			}

			AppMediaPlayer.Clear();
			// This value becomes the folder prefix in MediaPlayer.PlayLocalizedSound, e.g.
			// "Default" plus "addapples" gives "Default/addapples".
			AppOptions.NumbersLanguage = LocalizedSoundPath;
		}

		private void SettingLocalize() {
			var localizer = GetComponent<AppLocalizer>();

			// Needs an AppLocalizer on this same object. The default check comes first so
			// GetCurrentLanguage is never asked to parse "Default"; any language other than
			// Russian leaves the library texts and flags untouched.
			if (localizer.IsDefaultValues() || localizer.GetCurrentLanguage() != SystemLanguage.Russian)
			{
				return;
			}

			//Appcation
			Current.ShowPromotion = false;
			Current.RateAppNotify = false;
			Current.ShowCreditMessage = false;
			Current.ShowGetFullVersionAllInOnePopup = false;

			// After turning off the promotion, rating, credit and all-in-one popups above, the
			// activation and demo-check dialogs get Russian texts.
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
}
