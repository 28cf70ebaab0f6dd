using Assets.CyneTec.Unity3D.Popup;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    /// <summary>
    /// NGUI image popup: a picture fitted into the screen less MarginPercent on every side, with a
    /// row of buttons ButtonsHeightInPercents of the screen high under it. They sit in PopUpLayout,
    /// which slides in and out; a popup without one opens and closes at once.
    /// </summary>
    public class ImagePopUp : ImagePopUpBase
    {
        public UITexture Image;
        public UIWidget GrayBackground;
        public GameObject PopUpLayout;

        /// <summary>
        /// A child: the open animation hides the moved object for a frame, and hiding the popup
        /// itself would stop that animation.
        /// </summary>
        protected override Transform ObjectForOpenCloseAnimation
        {
            get { return PopUpLayout != null ? PopUpLayout.transform : null; }
        }

        /// <summary>
        /// One button shows Yes only, two add Cancel, three add Later in the middle.
        /// </summary>
        public override void Init(Texture texture, int buttonCount)
        {
            float margin = Screen.height * MarginPercent / 100.0f;
            float rowHeight = buttonCount > 0 ? Screen.height * ButtonsHeightInPercents / 100.0f : 0;
            float areaWidth = Screen.width - 2 * margin;
            float areaHeight = Screen.height - 2 * margin - rowHeight;

            // The picture keeps its aspect ratio and sits above the button row.
            float scale = Mathf.Min(areaWidth / texture.width, areaHeight / texture.height);
            Image.mainTexture = texture;
            Image.width = (int)System.Math.Round(texture.width * scale);
            Image.height = (int)System.Math.Round(texture.height * scale);
            Image.transform.localPosition = new Vector3(0, rowHeight / 2);

            YesButton.SetActive(buttonCount >= 1);
            CancelButton.SetActive(buttonCount >= 2);
            LaterButton.SetActive(buttonCount >= 3);
            var row = buttonCount >= 3 ? new[] { YesButton, LaterButton, CancelButton } : buttonCount == 2 ? new[] { YesButton, CancelButton } : new[] { YesButton };
            for (var i = 0; i < row.Length && i < buttonCount; i++)
            {
                row[i].transform.localPosition = new Vector3(Image.width * ((i + 0.5f) / row.Length - 0.5f), -Screen.height / 2.0f + margin + rowHeight / 2);
            }
        }

        /// <summary>
        /// ShowCloseButton may be set after Init, so it is read here.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            CloseButton.SetActive(ShowCloseButton);
        }

        protected override void OnTick(object value)
        {
            if (GrayBackground != null)
                GrayBackground.alpha = (float)value * MaxAlphaForGrayBackground;
        }
    }
}
