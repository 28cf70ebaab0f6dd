/*
 * Starts the native full-version purchase and registers an action for the return from the store.
 * That action can navigate back, then either shows the Modulario banner at once or, for
 * PreviousPage, only records in NeedToShowModularioBanner whether it should be shown. Cancel shows
 * the banner with GoBack as its close action, or goes back directly when the banner is turned off.
 * Subclasses decide how the banner is shown.
 */
using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NativePlugins;

namespace Assets.CyneTec.Unity3D.FullVersionHelper
{
    public abstract class FullVersionHelperComponentBase
    {
        public enum PageForModularioPopup
        {
            CurrentPage,
            PreviousPage
        }

        /// <summary>
        /// Set only on the PreviousPage path of Buy. This class never reads or clears it.
        /// </summary>
        public bool NeedToShowModularioBanner;

        public void Buy()
        {
            // Default purchase: go back on return from the store, then show the banner on the page
            // reached.
            Buy(true, PageForModularioPopup.CurrentPage);
        }

        public virtual void Buy(bool needGoBack, PageForModularioPopup pageForModularioPopup)
        {
            var nativePlugin = new NativePluginFactory().GetNativePlugin();
            nativePlugin.BuyFullVersion();

            EntryPointBase.Current.SetReturnFromStoreAction(
                () =>
                    {
                        if (needGoBack)
                        {
                            EntryPointBase.NavigationController.GoBack();
                        }

                        // GoBack has already run by this point, so the banner choice applies to
                        // the page navigated to.
                        if (pageForModularioPopup == PageForModularioPopup.PreviousPage)
                        {
                            NeedToShowModularioBanner = EntryPointBase.Current.ShowGetFullVersionModularioPopup;
                        }
                        else if (EntryPointBase.Current.ShowGetFullVersionModularioPopup)
                        {
                            ShowModularioBanner();
                        }
                    });
        }

        public virtual void Cancel()
        {
            if (EntryPointBase.Current.ShowGetFullVersionModularioPopup)
            {
                ShowModularioBanner(EntryPointBase.NavigationController.GoBack, true);
            }
            else
            {
                EntryPointBase.NavigationController.GoBack();
            }
        }

        public abstract void ShowModularioBanner(Action onClose = null, bool useChildLockOkButton = false);
    }
}
