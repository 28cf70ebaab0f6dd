/*
 * Highlights the button whose label matches a chosen balloon count by swapping sprite names. Awake
 * caches each button's sprite and image-button components in arrays that share the buttons'
 * indexes, and it records the first button's sprite name as the unpressed one. CheckTripleButton
 * walks ButtonLabels with that same index, so ButtonLabels must not have more entries than
 * ButtonSimple.
 */
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Settings;
using UnityEngine;

namespace Assets.Scripts.Pages.Settings
{
    /// <summary>
    /// Контрол для отображения кнопок с выбором типов мячиков
    /// </summary>
    class SettingsTripleButtonSimple : SettingsControlBase<object>
    {
        /// <summary>
        /// Appended to the unpressed sprite name to form the highlighted one.
        /// </summary>
        private const string PressedString = "_pressed";

       public UIButtonSimple[] ButtonSimple;
        private UISprite[] _buttonSprites;
        private UIImageButtonSimple[] _buttonImagesSimple;
        public UILabel[] ButtonLabels;
        private string _normalSpriteName;

        void Awake()
        {
            _buttonSprites = new UISprite[ButtonSimple.Length];
            _buttonImagesSimple = new UIImageButtonSimple[ButtonSimple.Length];
            int i = 0;
            foreach (var button in ButtonSimple)
            {
                _buttonSprites[i] = button.GetComponent<UISprite>();
                _buttonImagesSimple[i] = button.GetComponent<UIImageButtonSimple>();
                i++;
            }
            _normalSpriteName = _buttonSprites[0].spriteName;
        }
        /// <summary>
        /// Подсветка выбранного типа мячиков
        /// </summary>
        /// <param name="enumCountBalloons">Выбранный тип мячиков</param>
        public void CheckTripleButton(EnumCountBalloons enumCountBalloons)
        {
            int i = 0;
            foreach (var label in ButtonLabels)
            {
                // Example: Balloons3 becomes "3", so the button labelled 3 gets the pressed sprite
                // and the others revert; if no label matches, no button is highlighted.
                if (label.text == ((int)enumCountBalloons).ToString())
                {
                    _buttonSprites[i].spriteName = _normalSpriteName + PressedString;
                    // The image button's NormalSpriteName is kept equal to the sprite just set.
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
