/*
 * Shows which balloon-count button is selected by swapping sprite names. The button whose label
 * text equals the setting's integer value gets the pressed sprite, and the rest get the normal
 * one.
 */
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Settings;
using NGUI.Scripts.UI;

namespace math.Scripts.Pages.Settings
{
    class SettingsTripleButtonSimple : SettingsControlBase<object>
    {
        private const string PressedString = "_pressed";
        public UIButtonSimple[] ButtonSimple;

        private UISprite[] _buttonSprites;
        private UIImageButtonSimple[] _buttonImagesSimple;
        public UILabel[] ButtonLabels;
        private string _normalSpriteName;

        private void Awake()
        {
            // Caches the sprite and image-button components in ButtonSimple's order; the first
            // button's sprite name is then taken as the normal name for all.
            _buttonSprites = new UISprite[ButtonSimple.Length];
            _buttonImagesSimple = new UIImageButtonSimple[ButtonSimple.Length];
            var i = 0;
            foreach (UIButtonSimple button in ButtonSimple)
            {
                _buttonSprites[i] = button.GetComponent<UISprite>();
                _buttonImagesSimple[i] = button.GetComponent<UIImageButtonSimple>();
                i++;
            }
            _normalSpriteName = _buttonSprites[0].spriteName;
        }

        public void CheckTripleButton(EnumCountBalloons enumCountBalloons )
        {
            int i = 0;
            // ButtonLabels is indexed alongside ButtonSimple, so it must have no more entries than
            // there are buttons. If the value's integer is 3, the button labelled "3" gets the
            // normal name plus "_pressed".
            foreach (UILabel label in ButtonLabels)
            {
                if (label.text == ((int)enumCountBalloons).ToString())
                {
                    _buttonSprites[i].spriteName = _normalSpriteName + PressedString;               
                    _buttonImagesSimple[i].NormalSpriteName = _buttonSprites[i].spriteName;
                }
                else
                {
                    _buttonSprites[i].spriteName = _normalSpriteName;
                    _buttonImagesSimple[i].NormalSpriteName = _buttonSprites[i].spriteName;
                }            
                i++;
            }
        }
    }
}
