/*
 * Notification helper that always reports a need to be shown and, when shown, opens the native
 * promo code activation dialog.
 */
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;

namespace Assets.CyneTec.Unity3D.PromoCode
{
    public class ActivationHelper : NotifyHelperBase
    {
        public static string Title = "Please Activate Your Copy";
        public static string Message = "Activation Code";
        public static string OkText = "Activate";

        public static string InvalidTitle = "Invalid activation code";
        public static string InvalidMessage = "Invalid activation code";
        public static string ExpiredTitle = "Activation code has expired";
        public static string ExpiredMessage = "Activation code has expired";

        public static string CorrectTitle = "Activated successfully!";
        public static string CorrectMessage = "Activated successfully!";

        private readonly ActivationCodeManager _activationManager;

        public ActivationHelper()
        {
            _activationManager = new ActivationCodeManager();
        }

        public override bool NeedShowPopUp
        {
            get { return true; }
        }

        #region Implementation of NotifyHelperBase

        public override void Init()
        {
        }

        public override bool ShowPopUp()
        {
            new NativePluginFactory().GetNativePlugin().ShowPromoCodeActivationDialog();

            // Returns true as soon as the dialog is requested; the activation result is not
            // awaited here.
            return true;
        }

        private UIButtonSimpleBase ShowInfoPopUp( string titleMessage, string infoMessage )
        {
            PopUpBase.AnimateOpenClose = false;
            TextPopUpBase popUp = EntryPointBase.NavigationController.ActivPage().CreatePopUp();
            PopUpBase.AnimateOpenClose = true;

            popUp.SetButtonsCount( 1, true );

            popUp.Depth = 41;

            popUp.SetTitle( titleMessage );
            popUp.SetMessage( infoMessage );
            popUp.SetOkButtonLable( "OK" );

            return popUp.OkButton.GetComponent< UIButtonSimpleBase >();
        }

        private void ShowUnsuccessMessage( string titleMessage, string infoMessage )
        {
            var okButton = ShowInfoPopUp( titleMessage, infoMessage );

            okButton.Click += ( sender, args ) =>
                {
                    EntryPointBase.NavigationController.GoBack();
                };
        }

        private void ShowSuccessMessage()
        {
            var okButton = ShowInfoPopUp( CorrectTitle, CorrectMessage );

            okButton.Click += ( sender, args ) =>
            {
                EntryPointBase.NavigationController.GoBack();
                EntryPointBase.NavigationController.GoBack();
                EntryPointBase.Current.BackNavigationByEscape = true;
            };
        }

        public override void UnloadResoursesIfNotShowed()
        {
        }
        #endregion
    }
}
