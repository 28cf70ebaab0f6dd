/*
 * Shows a rate-this-app image popup once the launch count is above three and the popup has not
 * counted as shown. Yes and Cancel keep it counted as shown, while Later clears the flag so
 * NeedShowPopUp can be true again. Closing releases the prefab.
 */
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.LocalStorage;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Popup;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.RateApplication
{
    public class RateThisAppHelper : NotifyHelperBase
    {
        private INativePlugin _nativePlugin;
        /// <summary>
        /// Captured when the helper is constructed, so the options instance must exist by then.
        /// </summary>
        private readonly OptionsProviderBase _options = EntryPointBase.Options;

        public override void Init()
        {
            // Init must run before a Yes click, which uses this plugin.
            _nativePlugin = new NativePluginFactory().GetNativePlugin();
        }

        public override bool NeedShowPopUp
        {
            // With the flag clear, a launch count of 4 gives true and 3 gives false.
            get { return !_options.MbRateWasShowed && _options.LaunchCount > 3; }
        }

        public override bool ShowPopUp()
        {
            // Set first so the popup counts as shown even if it closes without a button.
            _options.MbRateWasShowed = true;

            var popUp = EntryPointBase.NavigationController.ActivPage().CreateSimpleImagePopUp(EntryPointBase.Current.RateUsPrefab);
            popUp.ClosedEvent += () =>
                {
                    UnloadResources();
                    OnPopUpClosedEvent();
                };

            var yesButton = popUp.YesButton;
            yesButton.Click += ( sender, args ) =>
                {
                    _nativePlugin.RateThisApp();

                    EntryPointBase.NavigationController.GoBack();
                    _options.MbRateWasShowed = true;
                };

            popUp.LaterButton.Click += ( sender, args ) =>
                {
                    EntryPointBase.NavigationController.GoBack();
                    _options.MbRateWasShowed = false;
                };

            popUp.CancelButton.Click += ( sender, args ) =>
                {
                    EntryPointBase.NavigationController.GoBack();
                    _options.MbRateWasShowed = true;
                };

            return true;
        }

        public override void UnloadResoursesIfNotShowed()
        {
            UnloadResources();
        }

        /// <summary>
        /// Dropping the prefab reference first lets UnloadUnusedAssets free it.
        /// </summary>
        private static void UnloadResources()
        {
            EntryPointBase.Current.RateUsPrefab = null;
            Resources.UnloadUnusedAssets();
        }
    }
}
