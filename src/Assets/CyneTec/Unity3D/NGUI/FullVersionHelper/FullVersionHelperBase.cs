using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.FullVersionHelper;
using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.NativePlugins;

namespace Assets.CyneTec.Unity3D.NGUI.FullVersionHelper
{
    /// <summary>
    /// Full version helper of NGUI apps: the Modulario banner is a simple image popup made from
    /// ModularioPopUpPrefab on the active page.
    /// </summary>
    public class FullVersionHelperBase : FullVersionHelperComponentBase
    {
        /// <summary>
        /// Yes opens Modulario in the store; Later and Cancel only close. Every button closes the
        /// banner and then runs onClose.
        /// </summary>
        public override void ShowModularioBanner(Action onClose = null, bool useChildLockOkButton = false)
        {
            NeedToShowModularioBanner = false;
            var popUp = EntryPointBase.NavigationController.ActivPage().CreateSimpleImagePopUp(EntryPointBase.Current.ModularioPopUpPrefab);

            EventHandler close = (sender, args) =>
                {
                    EntryPointBase.NavigationController.GoBack();
                    if (onClose != null)
                        onClose();
                };

            popUp.YesButton.UseChildLock = useChildLockOkButton;
            popUp.YesButton.Click += close;
            popUp.YesButton.Click += (sender, args) => new NativePluginFactory().GetNativePlugin().ShowOtherApp(AppData.GetAnyVersionId("modulario"));
            if (popUp.LaterButton != null)
                popUp.LaterButton.Click += close;
            if (popUp.CancelButton != null)
                popUp.CancelButton.Click += close;
            if (popUp.CancelCrossButton != null)
                popUp.CancelCrossButton.Click += close;
        }
    }
}
