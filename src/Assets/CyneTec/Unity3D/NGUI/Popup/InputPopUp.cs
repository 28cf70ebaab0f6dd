using Assets.CyneTec.Unity3D.Popup;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    /// <summary>
    /// Text popup with an input field: InputLabel holds what was typed, and Placeholder shows
    /// instead while it is empty. With BlockOkButtonIfEmpty, OK takes no taps until something is
    /// typed.
    /// </summary>
    public class InputPopUp : InputPopUpBase
    {
        public UILabel Title, Message, OkLabel, CancelLabel, InputLabel, Placeholder;
        public UIWidget GrayBackground;
        public float ButtonsSpacing = 300;
        private bool _touchesDisabled;

        public override string InputText
        {
            get { return InputLabel.text ?? string.Empty; }
        }

        public override void SetPlaceholder(string text)
        {
            Placeholder.text = text;
        }

        protected override void Update()
        {
            base.Update();
            var empty = InputText.Length == 0;
            Placeholder.enabled = empty;
            var okCollider = OkButton.GetComponent<BoxCollider>();
            if (BlockOkButtonIfEmpty && okCollider != null && !_touchesDisabled)
                okCollider.enabled = !empty;
        }

        public override void SetButtonsCount(int count, bool okButtonLeft)
        {
            TextPopUp.ArrangeButtons(this, count, okButtonLeft, ButtonsSpacing);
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

        protected override void DisableTouches()
        {
            _touchesDisabled = true;
            TextPopUp.DisableButtons(this);
        }
    }
}
