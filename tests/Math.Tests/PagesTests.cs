/*
 * Tests page navigation, the loading and splash screens and back handling on a hand-built scene
 * run with simulated frames and time. BuildScene creates an inactive UI root holding a TestApp and
 * three plain pages, turns the notifications off and sets a loading prefab. Boot switches the root
 * on and waits until the loading page has gone. Navigation goes either through buttons tapped with
 * UICamera.Tap or straight through the static navigation controller. Each step is followed by
 * EngineHost.Run or Frame, so that transitions finish before the asserts.
 */
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Loading;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.SplashScreen;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class PagesTests : EngineTest
    {
        /// <summary>A pop-up that slides in and out itself.</summary>
        private class TestPopUp : SimpleImagePopUpBase
        {
            protected override void OnTick(object value)
            {
            }
        }

        private TestApp _app;
        private GameObject _root;
        private PageBase _home, _second, _third;

        private static NavigationControllerBase Navigation
        {
            get { return EntryPointBase.NavigationController; }
        }

        /// <summary>The scene, inactive: an app with three pages and a loading page.</summary>
        private void BuildScene(EntryPointBase.LoadPage loadType)
        {
            PlayerPrefs.DeleteAll();
            // FullVersionHelper is static, so it is reset here to keep state from another test out
            // of this one.
            EntryPointBase.FullVersionHelper = null;
            _root = new GameObject("UI Root");
            // The root stays inactive until Boot or the test switches it on, so every field is set
            // before start-up.
            _root.SetActive(false);
            _app = _root.AddComponent<TestApp>();
            _app.IsFullVersion = true;
            // Both notifications are off so that no start-up pop-up covers the pages.
            _app.NewsNotify = false;
            _app.RateAppNotify = false;
            _app.CustomAnalyticsId = "01234567890123456789";
            _app.LoadTypeBase = loadType;
            // The loading prefab needs a panel and a LoadingPageSplashScreen to act as the loading
            // page.
            _app.LoadingSplashScreenPrefab = EngineHost.CreatePrefab("Loading");
            _app.LoadingSplashScreenPrefab.AddComponent<UIPanel>();
            _app.LoadingSplashScreenPrefab.AddComponent<LoadingPageSplashScreen>();
            _home = Page("Home");
            _second = Page("Second");
            _third = Page("Third");
            _app.StartPage = _home;
        }

        /// <summary>Starts the app: the loading page covers the start page until it has loaded.</summary>
        private void Boot()
        {
            _root.SetActive(true);
            // After one frame the start page is active but still covered by the loading page,
            // which is gone after 1.2 s.
            EngineHost.Frame();
            Assert.True(_home.gameObject.activeSelf);
            Assert.True(EntryPointBase.Loading.activeSelf);
            EngineHost.Run(1.2f);
            Assert.False(EntryPointBase.Loading.activeSelf);
        }

        private PageBase Page(string name)
        {
            var go = new GameObject(name);
            go.transform.parent = _root.transform;
            go.AddComponent<UIPanel>();
            return go.AddComponent<PageBase>();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>
        /// Puts T on a child named after the type, together with a collider and a sprite, and
        /// returns it.
        /// </summary>
        private static T Button<T>(Component parent) where T : Component
        {
            var go = Child(parent.gameObject, typeof(T).Name);
            go.AddComponent<BoxCollider>();
            go.AddComponent<UISprite>();
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Presses Escape and runs 1.2 s by default, long enough in these tests for a page or
        /// pop-up transition to finish.
        /// </summary>
        private static void Back(float seconds = 1.2f)
        {
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Run(seconds);
        }

        [Fact]
        public void NavigateToButton_SwapsPagesBehindTheLoadingPage_AndBackReturns()
        {
            BuildScene(EntryPointBase.LoadPage.LoadingPage);
            var button = Button<UIButtonNavigateTo>(_home);
            button.TargetPanel = _second.gameObject;
            Boot();

            Assert.True(UICamera.Tap(button.gameObject));
            // Right after the tap, both the loading page and the old page are still up.
            Assert.True(EntryPointBase.Loading.activeSelf);
            Assert.True(_home.gameObject.activeSelf);
            // The swap waits for the loading page's first frame; the loading page stays until the page has loaded.
            EngineHost.Frame();
            Assert.False(_home.gameObject.activeSelf);
            Assert.True(_second.gameObject.activeSelf);
            Assert.True(EntryPointBase.Loading.activeSelf);
            EngineHost.Run(1.2f);
            Assert.False(EntryPointBase.Loading.activeSelf);
            Assert.Same(_second, Navigation.ActivPage());
            // The second page has the home page behind it, so going back is possible.
            Assert.True(Navigation.CanGoBack());

            Back();
            Assert.True(_home.gameObject.activeSelf);
            Assert.False(_second.gameObject.activeSelf);
            Assert.Same(_home, Navigation.ActivPage());
            Assert.False(Navigation.CanGoBack());
        }

        [Fact]
        public void Back_ClosesTheNewestPopUpFirst_ThenLeavesThePage_ThenQuitsAtTheRoot()
        {
            BuildScene(EntryPointBase.LoadPage.LoadingPage);
            Boot();
            Navigation.NavitageTo(_second);
            EngineHost.Run(1.2f);
            var prefab = EngineHost.CreatePrefab("PopUp");
            prefab.AddComponent<TestPopUp>();
            // Two pop-ups on the second page; the newer one is the one back closes first.
            var older = _second.CreateSimpleImagePopUp(prefab);
            var newer = _second.CreateSimpleImagePopUp(prefab);
            EngineHost.Run(1f);
            Assert.True(newer.gameObject.activeSelf);
            // After 1 s the newer pop-up has slid into place at y 0.
            Assert.Equal(0f, newer.transform.localPosition.y);

            Back();
            // Comparing with == null uses Unity's overload, which is true once an object has been
            // destroyed.
            Assert.True(newer == null);
            Assert.True(older != null);
            Assert.Equal(new PopUpBase[] { older }, _second.PopUps);
            Back();
            Assert.True(older == null);
            Assert.Same(_second, Navigation.ActivPage());
            Back();
            Assert.Same(_home, Navigation.ActivPage());
            Assert.False(EngineHost.QuitRequested);

            // At the root, back quits, and a short run is enough to see it.
            Back(0.1f);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void SplashScreen_StartsTheAppWhenItHides_ThenFadesAway()
        {
            BuildScene(EntryPointBase.LoadPage.LoadingPage);
            _app.ShowSplashScreen = true;
            _app.SplashScreenPrefab = EngineHost.CreatePrefab("Splash");
            _app.SplashScreenPrefab.AddComponent<UIPanel>();
            // The splash stays up for 2 s.
            _app.SplashScreenPrefab.AddComponent<SplashScreenPage>().ShowSeconds = 2;
            var started = 0;
            _app.AppStarted += () => started++;
            _root.SetActive(true);
            var splash = _root.GetComponentInChildren<SplashScreenPage>();

            // The start page has loaded behind it, but the app starts only when the splash hides.
            EngineHost.Run(1.5f);
            Assert.Equal(0, started);
            Assert.True(EntryPointBase.Loading.activeSelf);
            // Total elapsed time is now 2.1 s, past the splash's 2 s, so the app starts and the
            // loading page goes.
            EngineHost.Run(0.6f);
            Assert.Equal(1, started);
            Assert.False(EntryPointBase.Loading.activeSelf);
            Assert.True(splash != null);
            // Another 0.6 s lets the splash fade out and be destroyed.
            EngineHost.Run(0.6f);
            Assert.True(splash == null);
        }

        [Fact]
        public void GoHomeButton_SlidesBackToTheStartPage_AndCutsTheHistory()
        {
            // Scrolling navigation slides pages in and out without the loading page.
            BuildScene(EntryPointBase.LoadPage.Scrolling);
            var button = Button<UIButtonGoHome>(_third);
            Boot();
            Navigation.NavitageTo(_second);
            EngineHost.Run(0.5f);
            Navigation.NavitageTo(_third);
            EngineHost.Run(0.5f);
            Assert.False(_second.gameObject.activeSelf);
            // Index 2 counts home, second and third in the history.
            Assert.Equal(2, NavigationControllerBase.CurrentPageIndex);

            Assert.True(UICamera.Tap(button.gameObject));
            EngineHost.Frame();
            // Both pages show while the start page slides in from the left.
            Assert.True(_third.gameObject.activeSelf);
            Assert.True(_home.transform.localPosition.x < 0);
            EngineHost.Run(0.4f);
            Assert.False(_third.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, _home.transform.localPosition);
            // Going home cuts the history down to the start page alone.
            Assert.Equal(new NavigationControl[] { _home }, NavigationControllerBase.Pages);
            Assert.False(Navigation.CanGoBack());

            // Home on the start page itself keeps it.
            Navigation.GoToStartPage(EntryPointBase.LoadPage.Scrolling);
            EngineHost.Run(0.4f);
            Assert.True(_home.gameObject.activeSelf);
            Assert.Equal(new NavigationControl[] { _home }, NavigationControllerBase.Pages);
        }

        [Fact]
        public void WithoutALoadingPage_ALoadingPageNavigationLeavesTheNextOneFree()
        {
            BuildScene(EntryPointBase.LoadPage.LoadingPage);
            // Both the prefab and the static Loading reference are cleared, so no loading page
            // exists at all.
            _app.LoadingSplashScreenPrefab = null;
            EntryPointBase.Loading = null;
            _root.SetActive(true);
            EngineHost.Run(1.2f);

            // A loading-page navigation with no loading page, followed at once by a scrolling one;
            // the asserts check that the second navigation still reaches _third.
            Navigation.NavitageTo(_second);
            Navigation.NavitageTo(_third, EntryPointBase.LoadPage.Scrolling);
            EngineHost.Run(0.5f);
            Assert.True(_third.gameObject.activeSelf);
            Assert.Same(_third, Navigation.ActivPage());
        }
    }
}
