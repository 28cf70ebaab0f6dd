/*
 * Mirrors the public Sprite, Depth and Color fields onto an NGUI UISprite, so that an animation
 * can key these plain fields and the changes reach the widget. Awake finds the UISprite on the
 * same object and applies the color; Update then compares each field with its cached previous
 * value and writes only what changed. SetUISprite can supply the widget when none is attached. It
 * runs in edit mode as well.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Animations
{
    [ExecuteInEditMode]
    public class SpriteAnimationAdapter : MonoBehaviour
    {
        public Sprite Sprite;
        public float Depth;
        public Color Color = Color.white;

        private Color _prevColor;
        private float _prevDepth;
        private Sprite _prevSprite;
        private UISprite _uiSprite;

        private void Awake()
        {
            _uiSprite = gameObject.GetComponent<UISprite>();
            if (_uiSprite != null)
                _uiSprite.color = _prevColor = Color;
        }

        private void Update()
        {
            if (_uiSprite == null)
                return;

            if (_prevDepth != Depth)
            {
                // The cast truncates, so a keyed Depth of 2.7 becomes widget depth 2; the panel is
                // marked dirty so its draw order is rebuilt.
                _uiSprite.depth = (int)Depth;
                _prevDepth = Depth;
                if (_uiSprite.panel != null)
                    _uiSprite.panel.SetDirty();
            }

            // A null Sprite is ignored and leaves the current sprite name in place.
            if (_prevSprite != Sprite && Sprite != null)
            {
                _uiSprite.spriteName = Sprite.name;
                _prevSprite = Sprite;
            }
            
            if (_prevColor != Color)
                _uiSprite.color = _prevColor = Color;
        }

        public void SetUISprite(UISprite uiSprite)
        {
            _uiSprite = uiSprite;
        }
    }
}
