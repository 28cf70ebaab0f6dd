using Assets.CyneTec.Unity3D.Pages;
using NGUI.Scripts.UI;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    /// <summary>
    /// Shows PressedSpriteName on the object's sprite while the button is held and
    /// NormalSpriteName otherwise; SetSourceSize resizes the sprite to each image.
    /// </summary>
    public class UIImageButtonSimple : UIImageButtonSimpleBase
    {
        private UISprite _sprite;

        private void Awake()
        {
            _sprite = GetComponent<UISprite>();
            // Left empty in the inspector, the sprite's own image is the normal one.
            if (_sprite != null && string.IsNullOrEmpty(NormalSpriteName))
            {
                NormalSpriteName = _sprite.spriteName;
            }
        }

        protected override void OnPress(bool pressed)
        {
            if (_sprite == null) return;
            _sprite.spriteName = pressed && !string.IsNullOrEmpty(PressedSpriteName) ? PressedSpriteName : NormalSpriteName;
            if (SetSourceSize)
            {
                _sprite.MakePixelPerfect();
            }
        }
    }
}
