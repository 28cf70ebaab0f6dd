/*
 * Singleton notify helper that downloads one news notification as JSON and shows it as a popup.
 * FetchNotification runs as a coroutine: it does nothing once IsFetched is set, gives the download
 * ten seconds, and builds a text or image notification from the type field. It drops an image
 * notification whose free or paid app is already installed. For images, IsFetched becomes true
 * only in the background image callback, so NeedShowPopUp stays false until that load ends.
 * ShowPopUp shows the stored notification on the active page and passes its close event to the
 * manager through PopUpClosedEvent.
 */
using System;
using System.Collections;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Pages;
using Boomlagoon.JSON;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.Popup
{
    public class NewsHelper : NotifyHelperBase
    {
        private static readonly NewsHelper _instance = new NewsHelper();
        public bool IsShowed;
        public bool IsFetched;

        private NewsHelper()
        {
        }

        public static NewsHelper Instance
        {
            get { return _instance; }
        }

        public NotificationBase Notification { get; set; }

        public IEnumerator FetchNotification(string url, EntryPointBase applicationBase)
        {
            if (!IsFetched)
            {
                var www = new WWW(url);
                Debug.Log("newsURL =" + url);

                // Time.deltaTime is added each frame, so the timeout counts game time; at 60
                // frames per second about 600 frames pass before the break.
                var elapsedTime = 0f;
                while (!www.isDone)
                {
                    elapsedTime += Time.deltaTime;

                    if (elapsedTime >= 10)
                        break;

                    yield return null;
                }

                // Covers both a timeout, where the request is not done, and a finished request
                // that reports an error.
                if (!www.isDone || !String.IsNullOrEmpty(www.error))
                {
                    Debug.LogWarning("Can not download news notifications. Error:" + www.error);
                    www.Dispose();
                    yield break;
                }

                string response = www.text;
                // Every exit after the request disposes it, and here that happens once the text
                // has been copied.
                www.Dispose();

                if (response != null)
                {
                    Debug.Log("News: Start parsing...");
                    JSONObject jsonObject = JSONObject.Parse(response);

                    if (jsonObject != null)
                    {
                        // Any path that stores no notification leaves IsFetched false, so the next
                        // call downloads again.
                        string type = jsonObject["type"].Str;
                        if (type.Equals("text"))
                        {
                            var textPromotion = new TextNotification(jsonObject);
                            // A text notification needs no further download, so it is marked
                            // fetched at once.
                            if (textPromotion.NeedShowLater())
                            {
                                Notification = textPromotion;
                                IsFetched = true;
                            }
                        }
                        else if (type.Equals("image"))
                        {
                            ImageNotification imagePromotion;
                            // Missing or malformed fields throw here; the error clears
                            // Notification and ends the coroutine.
                            try {
                               imagePromotion = new ImageNotification(jsonObject);
                            }
                            catch (Exception e) {
                              Debug.LogError("ERROR: Image notification is broken." + e.Message);
                              Notification = null;
                              yield break;
                            }
                            INativePlugin plugin = new NativePluginFactory().GetNativePlugin();
                            // Counts both package names, and any match drops the notification.
                            uint alreadyInstalled = plugin.CountInstalledApps(new List<string>() { imagePromotion.FreePackage, imagePromotion.PaidPackage});
                            if (alreadyInstalled > 0)
                            {
                                Debug.Log( string.Format("Application is installed already (count:{0})", alreadyInstalled ) );
                                Notification = null;
                                yield break;
                            }
                            if (imagePromotion.NeedShowLater())
                            {
                                Debug.Log("News: Notification need show later");
                                Notification = imagePromotion;
                                // Notification is set now, but IsFetched waits for the callback.
                                FetchBackgroundImage(imagePromotion, applicationBase);
                            }
                            else
                            {
                                Debug.Log( "News: Notification was shown" );
                            }
                        }
                    }
                }
            }
        }

        public void FetchBackgroundImage(ImageNotification notification, EntryPointBase applicationBase)
        {
            Debug.Log("News: Starting fetching background image...");

            // The callback sets IsFetched even when the texture is null; Background then stays
            // unset, and Show opens no popup.
            applicationBase.BackgroundLoadImage(notification.BackgroundUrl, delegate(Texture t)
                {
                    Debug.Log("News: Background is fetched. Image = " + t);
                    if (t != null)
                    {
                        notification.Background = t;
                    }

                    IsFetched = true;
                }
                );
        }

        public bool ShowNotification(NavigationControl page)
        {
            if (Notification == null)
            {
                return false;
            }

            // Set before Show, so NeedShowPopUp turns false even when Show returns without a
            // popup.
            IsShowed = true;
            Notification.Show(page);
            // Subscribed after Show, and each call adds another subscription to the same
            // notification.
            Notification.PopUpClosed += OnPopUpClosedEvent;
            return true;
        }

        public override void Init()
        {
        }
        public override bool ShowPopUp()
        {
            // Shows on whichever page the navigation controller reports as active.
            return ShowNotification(EntryPointBase.NavigationController.ActivPage());
        }
        public override void UnloadResoursesIfNotShowed()
        {
        }
        public override bool NeedShowPopUp
        {
            // Instance is this same object, because the private constructor leaves the static
            // field as the only instance.
            get { return Instance.IsFetched && !Instance.IsShowed && Notification != null; }
        }
    }
}
