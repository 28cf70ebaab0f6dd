/*
 * Gives the shared entry point its NGUI parts: button components, and a navigation controller
 * rooted at StartPage. When there is no splash screen, OnAppStarted waits for the start page's
 * loaded event, then shows queued pop-ups through InitAppNotifyManager after the base start work.
 */
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Application
{
    public abstract class ApplicationBase : EntryPointBase
    {
        public PageBase StartPage;

        protected override void Start()
        {
            base.Start();
            if (!ShowSplashScreen)
            {
                // The lambda is never unsubscribed, so each load event of StartPage calls
                // OnAppStarted again.
                StartPage.OnPageLoaded += (sender, args) => OnAppStarted();
            }
        }

        public override void OnAppStarted()
        {
            base.OnAppStarted();
            InitAppNotifyManager.ShowPopUps();
        }

        public override NavigationControllerBase InitNavigationController()
        {
            // Uses whatever StartPage holds at the time of the call, whether from the inspector or
            // from SetStartPage, and keeps the controller in NavigationController.
            NavigationController = new Pages.NavigationController(StartPage);
            return NavigationController;
        }

        public override UIButtonSimpleBase CreateUiButtonSimple(GameObject go)
        {
            return go.AddComponent<UIButtonSimple>();
        }

        public override UIButtonLockableBase CreateUiButtonLockable(GameObject go)
        {
            return go.AddComponent<UIButtonLockable>();
        }

        public override void SetStartPage(GameObject startPageGo)
        {
            StartPage = startPageGo.GetComponent<PageBase>();
        }
    }
}
