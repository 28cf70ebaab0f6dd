/*
 * Base class for news notifications read from JSON. It keeps the id and type, raises PopUpClosed
 * for subclasses, and stores in Options, under a prefixed key, whether the notification should
 * show again.
 */
using System;
using Assets.CyneTec.Unity3D.LocalStorage;
using Assets.CyneTec.Unity3D.Pages;
using Boomlagoon.JSON;

namespace Assets.CyneTec.Unity3D.Popup
{
    public abstract class NotificationBase
    {
        private const string NotificationPrefix = "notification_";
        public event Action PopUpClosed;
        /// <summary>
        /// Static and shared by all notifications; it must be assigned before NeedShowLater or
        /// DoNotShowLater is called.
        /// </summary>
        public static OptionsProviderBase Options;

        protected NotificationBase(JSONObject jsonData)
        {
            Id = jsonData.GetString("id");
            Type = jsonData.GetString("type");
        }

        public string Type { get; private set; }
        public string Id { get; private set; }


        protected virtual void OnPopUpClosed()
        {
            Action popUpClosed = PopUpClosed;
            if (popUpClosed != null) popUpClosed();
        }

        public abstract void Show(NavigationControl page);

        private string NotificationId()
        {
            // Example: id "42" gives the key "notification_42".
            return NotificationPrefix + Id;
        }

        public bool NeedShowLater()
        {
           return Options.IsShowNotificationLater(NotificationId());
        }

        public void DoNotShowLater()
        {
            Options.ShowNotificationLater(NotificationId(), false);
        }
    }
}
