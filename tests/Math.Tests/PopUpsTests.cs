/*
 * Tests NGUI pop-ups built from hand-made prefabs: the check-for-full text pop-up, the image
 * notification's layout and close button, and the child-lock flag on the banner's Yes button. Boot
 * builds an inactive app whose start page fills a 1000 x 600 screen and lets the test fill in
 * pop-up prefabs through its callback before activation. It then runs 1.2 s so the start page has
 * loaded. Child adds named child objects, and Button gives one a collider and, unless asked not
 * to, a UIButtonSimple.
 */
using Assets.CyneTec.Unity3D.CheckForFull;
using Assets.CyneTec.Unity3D.NGUI.FullVersionHelper;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.Popup;
using Assets.CyneTec.Unity3D.Popup;
using Boomlagoon.JSON;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class PopUpsTests : EngineTest
    {
        private TestApp _app;
        private PageBase _home;

        /// <summary>An app whose start page is shown and loaded; the pop-up prefabs are set by the test first.</summary>
        private void Boot(System.Action<TestApp> setUp)
        {
            PlayerPrefs.DeleteAll();
            // The 1000 x 600 size is the basis for the image layout numbers checked below.
            Screen.SetResolution(1000, 600, false);
            var root = new GameObject("UI Root");
            root.SetActive(false);
            _app = root.AddComponent<TestApp>();
            _app.IsFullVersion = true;
            _app.NewsNotify = false;
            _app.RateAppNotify = false;
            _app.CustomAnalyticsId = "01234567890123456789";
            var page = Child(root, "Home");
            page.AddComponent<UIPanel>();
            _home = page.AddComponent<PageBase>();
            _app.StartPage = _home;
            // The callback runs while the root is inactive, so the prefabs are set before any
            // start-up code reads them.
            setUp(_app);
            root.SetActive(true);
            EngineHost.Run(1.2f);
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>
        /// With simple false the caller adds its own button component or leaves the object with
        /// only a collider.
        /// </summary>
        private static GameObject Button(GameObject parent, string name, bool simple = true)
        {
            var go = Child(parent, name);
            go.AddComponent<BoxCollider>();
            if (simple)
                go.AddComponent<UIButtonSimple>();
            return go;
        }

        /// <summary>
        /// Wires every field TextPopUp uses by hand: panel, gray background, and a layout holding
        /// title, message, Ok, Later and Cancel, with labels on Ok and Cancel.
        /// </summary>
        private static GameObject TextPopUpPrefab()
        {
            var prefab = EngineHost.CreatePrefab("TextPopUp");
            var popUp = prefab.AddComponent<TextPopUp>();
            popUp.Panel = prefab.AddComponent<UIPanel>();
            popUp.GrayBackground = Child(prefab, "Gray").AddComponent<UISprite>();
            popUp.PopUpLayout = Child(prefab, "Layout");
            popUp.Title = Child(popUp.PopUpLayout, "Title").AddComponent<UILabel>();
            popUp.Message = Child(popUp.PopUpLayout, "Message").AddComponent<UILabel>();
            popUp.OkButton = Button(popUp.PopUpLayout, "Ok");
            popUp.OkLabel = Child(popUp.OkButton, "Label").AddComponent<UILabel>();
            popUp.LaterButton = Button(popUp.PopUpLayout, "Later");
            popUp.CancelButton = Button(popUp.PopUpLayout, "Cancel");
            popUp.CancelLabel = Child(popUp.CancelButton, "Label").AddComponent<UILabel>();
            return prefab;
        }

        [Fact]
        public void CheckForFull_ShowsATwoButtonTextPopUp_AndCancelClosesIt()
        {
            Boot(app => app.PopUpPrefab = TextPopUpPrefab());
            var helper = new CheckForFullHelper();
            var closed = 0;
            helper.PopUpClosedEvent += () => closed++;

            // ShowPopUp reports success and leaves exactly one TextPopUp on the home page.
            Assert.True(helper.ShowPopUp());
            var popUp = (TextPopUp)Assert.Single(_home.PopUps);
            Assert.Equal(CheckForFullHelper.TitleText, popUp.Title.text);
            Assert.Equal(CheckForFullHelper.MessageText, popUp.Message.text);
            Assert.Equal(CheckForFullHelper.OkText, popUp.OkLabel.text);
            Assert.Equal(CheckForFullHelper.CanselText, popUp.CancelLabel.text);
            Assert.Equal(40, popUp.Panel.depth);
            // Two buttons: Later hides, and OK takes the right end.
            Assert.False(popUp.LaterButton.activeSelf);
            // With Later hidden, Cancel and Ok sit symmetrically at -150 and 150.
            Assert.Equal(-150, popUp.CancelButton.transform.localPosition.x);
            Assert.Equal(150, popUp.OkButton.transform.localPosition.x);
            EngineHost.Run(1f);
            // After 1 s the gray background has faded in to half alpha.
            Assert.Equal(0.5f, popUp.GrayBackground.alpha, 3);

            // Cancel removes the pop-up from the page's list at once and disables Ok's collider,
            // and the object is destroyed and the closed event raised once after another second.
            Assert.True(UICamera.Tap(popUp.CancelButton));
            Assert.Empty(_home.PopUps);
            Assert.False(popUp.OkButton.GetComponent<BoxCollider>().enabled);
            EngineHost.Run(1f);
            Assert.True(popUp == null);
            Assert.Equal(1, closed);
        }

        [Fact]
        public void ImageNotification_FitsThePictureAboveItsButton_AndShowsTheCloseButton()
        {
            Boot(app =>
            {
                app.ImagePopUpPrefab = EngineHost.CreatePrefab("ImagePopUp");
                var prefab = app.ImagePopUpPrefab.AddComponent<ImagePopUp>();
                prefab.PopUpLayout = Child(app.ImagePopUpPrefab, "Layout");
                prefab.Image = Child(prefab.PopUpLayout, "Image").AddComponent<UITexture>();
                prefab.YesButton = Button(prefab.PopUpLayout, "Yes", false);
                prefab.LaterButton = Button(prefab.PopUpLayout, "Later", false);
                prefab.CancelButton = Button(prefab.PopUpLayout, "Cancel", false);
                prefab.CloseButton = Button(prefab.PopUpLayout, "Close", false);
                prefab.CloseButton.SetActive(false);
            });
            var notification = new ImageNotification(JSONObject.Parse(
                "{\"id\":\"7\",\"type\":\"image\",\"data\":{\"free_package\":\"free.app\",\"paid_package\":\"paid.app\",\"background_x\":\"x.png\"}}"));
            // The 800 x 400 texture gives the picture its 2:1 shape.
            notification.Background = new Texture2D(800, 400);

            notification.Show(_home);
            var popUp = (ImagePopUp)Assert.Single(_home.PopUps);
            // 600 high: 5% margins (30) and a 20% button row (120) leave 940 x 420 for the 2:1 picture.
            Assert.Same(notification.Background, popUp.Image.mainTexture);
            // At 420 high a 2:1 picture is 840 wide, which is less than the 940 allowed, so the
            // height limits the fit.
            Assert.Equal(840, popUp.Image.width);
            Assert.Equal(420, popUp.Image.height);
            // The picture area runs from 30 below the top to 450 below it, so its centre is 240
            // from the top, which is 60 above the screen's centre at 300.
            Assert.Equal(60, popUp.Image.transform.localPosition.y);
            Assert.Equal(0, popUp.YesButton.transform.localPosition.x);
            // The picture's bottom edge is at 60 - 210 = -150, and the centre of the 120-high
            // button row below it is at -210.
            Assert.Equal(-210, popUp.YesButton.transform.localPosition.y);
            // Only Yes shows at first, and the close button appears after 1 s.
            Assert.False(popUp.LaterButton.activeSelf);
            Assert.False(popUp.CancelButton.activeSelf);
            EngineHost.Run(1f);
            Assert.True(popUp.CloseButton.activeSelf);

            Assert.True(UICamera.Tap(popUp.CloseButton));
            EngineHost.Run(1f);
            Assert.True(popUp == null);
            // Closing writes a log line that names the notification together with its id.
            Assert.Contains("x_7 was closed", string.Join("\n", EngineHost.Log));
        }

        [Fact]
        public void ModularioBanner_ChildLocksYesWhenAsked()
        {
            Boot(app =>
            {
                app.ModularioPopUpPrefab = EngineHost.CreatePrefab("Modulario");
                var prefab = app.ModularioPopUpPrefab.AddComponent<SimpleImagePopUp>();
                prefab.PopUpLayout = Child(app.ModularioPopUpPrefab, "Layout");
                prefab.YesButton = Button(prefab.PopUpLayout, "Yes", false).AddComponent<UIButtonLockable>();
                prefab.LaterButton = Button(prefab.PopUpLayout, "Later").GetComponent<UIButtonSimple>();
            });
            // Showing the banner with the flag set to true turns on UseChildLock for its Yes
            // button.
            new FullVersionHelperBase().ShowModularioBanner(null, true);
            Assert.True(((SimpleImagePopUp)Assert.Single(_home.PopUps)).YesButton.UseChildLock);
        }
    }
}
