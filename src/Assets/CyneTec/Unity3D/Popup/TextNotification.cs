/*
 * Notification read from JSON under data: title, text, the ok_button text and action, and the
 * cancel_button text. Show logs a shown event with the analytics agent, fills a two-button text
 * popup and wires its buttons. Cancel only navigates back. OK stops the notification from showing
 * later, logs an accepted event, navigates back and opens the ok_button action as a URL.
 */
using System.Text;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.LocalStorage;
using Assets.CyneTec.Unity3D.Pages;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Popup
{
    public class TextNotification : NotificationBase
    {
        public TextNotification(JSONObject jsonData)
            : base(jsonData)
        {
            var dataJson = jsonData.GetObject("data");

            Title = dataJson.GetString("title");
            Text = dataJson.GetString("text");

            var okButtonJson = dataJson.GetObject("ok_button");
            OkText = okButtonJson.GetString("text");
            OkAction = okButtonJson.GetString("action");

            var cancelButtonJson = dataJson.GetObject("cancel_button");
            CancelText = cancelButtonJson.GetString("text");
        }

        public string Title { get; private set; }
        public string Text { get; private set; }
        public string OkText { get; private set; }
        public string OkAction { get; private set; }
        public string CancelText { get; private set; }

        public override void Show(NavigationControl page)
        {
            FlurryAgent.Instance.logEvent( string.Format( "TextNotification {0} was shown", Id ) );

            var popUp = page.CreatePopUp();
            // ClosedEvent is raised when the popup is destroyed, so OnPopUpClosed runs after every
            // close, whichever button led there.
            popUp.ClosedEvent += OnPopUpClosed;
            popUp.SetTitle(Title);
            popUp.SetMessage(Text);
            popUp.SetButtonsCount(2, false);
            popUp.SetCancelButtonLable(CancelText);
            popUp.SetOkButtonLable(OkText);

            var cancelButton = EntryPointBase.Current.CreateUiButtonSimple(popUp.CancelButton);
            cancelButton.Click += (sender, args) =>
                {
                    EntryPointBase.NavigationController.GoBack();
                };

            var okButton = EntryPointBase.Current.CreateUiButtonLockable(popUp.OkButton);
            okButton.UseChildLock = true;
            okButton.ShowBanner = true;
            okButton.Click += (sender, args) =>
                {
                    // Only the OK path calls DoNotShowLater; cancel does not.
                    DoNotShowLater();

                    FlurryAgent.Instance.logEvent( string.Format( "TextNotification {0} was accepted", Id ) );

                    EntryPointBase.NavigationController.GoBack();
                    // The ok_button action string is handed to the system as a URL after back
                    // navigation has been requested.
                    UnityEngine.Application.OpenURL(OkAction);
                };
        }
    }
}
