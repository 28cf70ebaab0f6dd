/*
 * Shows a two-button popup when the full version of the app is installed on the device, asking
 * whether the lite version was opened by mistake. NeedShowPopUp asks the native plugin whether the
 * full-version id is installed and, if so, stores that id in _installedApp. The OK handler added
 * in ShowPopUp reads that field later, so the full app is launched only if NeedShowPopUp has
 * already succeeded. The cancel button navigates back instead. Init puts the full-version id into
 * the shared AppsId list once.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Popup;

namespace Assets.CyneTec.Unity3D.CheckForFull
{
    public class CheckForFullHelper : NotifyHelperBase
    {
		/// <summary>
		/// Static, so every instance shares it. Init adds the full-version id only while the list
		/// is empty, so repeated Init calls leave a single entry.
		/// </summary>
		public static readonly List<String> AppsId = new List<string>(); 

        public static String TitleText = "Attention";
        public static String MessageText = "Are you sure you want to open this lite version and not the full one?";
        public static String OkText = "Oops, I meant to open the full version instead";
        public static String CanselText = "Yes";

        private readonly INativePlugin _nativePlugin = new NativePluginFactory().GetNativePlugin();
        private string _installedApp;

        public override bool NeedShowPopUp
        {
            get
            {
				String allId = AppData.GetFullVersionId();
				if (_nativePlugin.IsAppInstalled(allId))
                {
					// This is the only assignment to _installedApp, and nothing here clears it.
					// Once found, the id stays available to the OK handler.
					_installedApp = allId;
                    return true;
                }
                return false;
            }
        }

        public override void Init()
        {
			if (AppsId.Count == 0)
			{
				AppsId.Add(AppData.GetFullVersionId());
			}
        }

        public override bool ShowPopUp()
        {
            TextPopUpBase popUp = Application.EntryPointBase.NavigationController.ActivPage().CreatePopUp();
            popUp.ClosedEvent += OnPopUpClosedEvent;
            popUp.SetButtonsCount(2);
            popUp.Depth = 40;
            popUp.SetTitle(TitleText);
            popUp.SetMessage(MessageText);
            popUp.SetOkButtonLable(OkText);
            popUp.SetCancelButtonLable(CanselText);

			var cancelButton = popUp.CancelButton.GetComponent<Pages.UIButtonSimpleBase>();
			cancelButton.Click += delegate { Application.EntryPointBase.NavigationController.GoBack(); };

			var okButton = popUp.OkButton.GetComponent<Pages.UIButtonSimpleBase>();
			okButton.Click += delegate
			{
				// An empty value means NeedShowPopUp never found the full version installed, and
				// the handler then only logs.
				if (!string.IsNullOrEmpty(_installedApp))
				{
					UnityEngine.Debug.Log("Run other app:" + _installedApp);

					_nativePlugin.RunOtherApp(_installedApp);
				}
				else
				{
					UnityEngine.Debug.Log("Can not find full version app.");

				}
			};

            // The popup is always reported as shown once it has been built.
            return true;
        }

        public override void UnloadResoursesIfNotShowed()
        {
        }
    }
}
