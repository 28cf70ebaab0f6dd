/*
 * News notification that appears as a full-image popup advertising another app. The constructor
 * reads id and type through the base class, and reads the prefix, free and paid package names and
 * background URL from the nested data object; Background is assigned later from outside. Show logs
 * analytics events and opens an image popup on the given page when a texture is present. It also
 * wires a close button that navigates back, and a child-locked yes button that navigates back,
 * stops later showings and opens the free package through the native plugin.
 */
using System;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Pages;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Popup
{
    public class ImageNotification : NotificationBase
    {
        public ImageNotification(JSONObject jsonData)
            : base(jsonData)
        {
            Debug.Log("News: Creating image notification id = " + Id);
            JSONObject notificationData = jsonData.GetObject("data");
            // The prefix names the analytics events; with no prefix key it falls back to Id, so id
            // "7" logs "x_7 was shown".
            Prefix = notificationData.ContainsKey("prefix") ? notificationData.GetString("prefix") : Id;
            FreePackage = notificationData.GetString("free_package");
            PaidPackage = notificationData.GetString("paid_package");
            BackgroundUrl = notificationData.GetString("background_x");
        }

        public string FreePackage { get; set; }
        public string PaidPackage { get; set; }
        public string Prefix { get; set; }
        public string BackgroundUrl { get; set; }
        public Texture Background { get; set; }

        public override void Show(NavigationControl page)
        {
            Debug.Log("News: Is showing");

            FlurryAgent.Instance.logEvent(string.Format("x_{0} was shown", Prefix));
            // The shown event is logged before this check, so it is sent even when no background
            // loaded and no popup appears.
            if (Background == null) return;

            ImagePopUpBase popUp = page.CreateImagePopUp();
            popUp.ClosedEvent += OnPopUpClosed;
            popUp.MarginPercent = 5;
            // Uses the one-button layout, not the three buttons of the single-argument Init.
            popUp.Init(Background, 1);

            popUp.ShowCloseButton = true;
            var closeButton = EntryPointBase.Current.CreateUiButtonSimple(popUp.CloseButton);
            closeButton.Click += delegate(object sender, EventArgs args)
            {
                Debug.Log(" click on CloseButton");
                FlurryAgent.Instance.logEvent(string.Format("x_{0} was closed", Prefix));
                EntryPointBase.NavigationController.GoBack();
            };

            var downloadBannerButton = EntryPointBase.Current.CreateUiButtonLockable(popUp.YesButton);
            // With the child lock on, the Click handler below runs only when the lock's hold timer
            // ticks.
            downloadBannerButton.UseChildLock = true;
            downloadBannerButton.ShowBanner = true;

            downloadBannerButton.Click += delegate(object sender, EventArgs args)
            {
                FlurryAgent.Instance.logEvent(string.Format("x_{0} was clicked", Prefix));
                EntryPointBase.NavigationController.GoBack();
                // Only this path marks the notification as not to be shown later; closing it
                // leaves it eligible.
                DoNotShowLater();
                INativePlugin plugin = new NativePluginFactory().GetNativePlugin();
                plugin.ShowOtherApp(FreePackage);
            };
        }
    }
}
