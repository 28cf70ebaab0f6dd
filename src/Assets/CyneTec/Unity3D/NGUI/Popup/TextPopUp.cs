using Assets.CyneTec.Unity3D.Popup;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    /// <summary>
    /// NGUI text popup: a title and a message label, and one to three buttons in a row (OK,
    /// Later, Cancel) with caption labels. A gray widget behind the layout fades with the open
    /// and close animation.
    /// </summary>
    public class TextPopUp : TextPopUpBase
    {
        public UILabel Title, Message, OkLabel, CancelLabel;
        public UIPanel Panel;
        public UIWidget GrayBackground;
        /// <summary>
        /// The box behind the texts; a full-screen popup stretches it over the screen.
        /// </summary>
        public UIWidget Background;
        public TextPopupType PopupType = TextPopupType.CenteredPopup;
        /// <summary>
        /// Distance between the centres of neighbouring buttons, in local units.
        /// </summary>
        public float ButtonsSpacing = 300;

        public override int Depth
        {
            set
            {
                base.Depth = value;
                if (Panel != null)
                    Panel.depth = value;
            }
        }

        protected override void Start()
        {
            base.Start();
            if (PopupType == TextPopupType.FullScreenPopup && Background != null)
            {
                Background.width = Screen.width;
                Background.height = Screen.height;
            }
        }

        /// <summary>
        /// One button shows OK only, two add Cancel, three add Later in the middle. OK takes the
        /// left end when okButtonLeft is set, and the right end otherwise.
        /// </summary>
        public override void SetButtonsCount(int count, bool okButtonLeft)
        {
            LaterButton.SetActive(count >= 3);
            CancelButton.SetActive(count >= 2);

            var row = count >= 3 ? new[] { OkButton, LaterButton, CancelButton }
                : count == 2 ? new[] { OkButton, CancelButton } : new[] { OkButton };
            if (!okButtonLeft)
                System.Array.Reverse(row);

            for (var i = 0; i < row.Length; i++)
            {
                var position = row[i].transform.localPosition;
                row[i].transform.localPosition = new Vector3((i - (row.Length - 1) / 2.0f) * ButtonsSpacing, position.y, position.z);
            }
        }

        public override void SetTitle(string text)
        {
            Title.text = text;
        }

        public override void SetMessage(string text)
        {
            Message.text = text;
        }

        public override void SetOkButtonLable(string text)
        {
            OkLabel.text = text;
        }

        public override void SetCancelButtonLable(string text)
        {
            CancelLabel.text = text;
        }

        protected override void OnTick(object value)
        {
            if (GrayBackground != null)
                GrayBackground.alpha = (float)value * MaxAlphaForGrayBackground;
        }

        /// <summary>
        /// The buttons stop taking taps while the popup slides out.
        /// </summary>
        protected override void DisableTouches()
        {
            foreach (var button in new[] { OkButton, LaterButton, CancelButton, CrossCancel })
            {
                var boxCollider = button != null ? button.GetComponent<BoxCollider>() : null;
                if (boxCollider != null)
                    boxCollider.enabled = false;
            }
        }
    }
}
