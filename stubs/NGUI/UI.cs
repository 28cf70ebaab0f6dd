// Stands in for the NGUI toolkit: the widgets, panel, font and stretch; UICamera here is only the host's input delivery.
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.UI
{
    public class UISprite : UIWidget
    {
        public string spriteName;
    }

    public class UILabel : UIWidget
    {
        public string text = "";
        public UIFont bitmapFont;
    }

    public class UITexture : UIWidget
    {
        public Texture mainTexture;
        public Material material;
    }

    public class UIFont : MonoBehaviour
    {
    }

    public class UIStretch : MonoBehaviour
    {
    }

    /// <summary>Groups the widgets below it; a higher depth draws above.</summary>
    public class UIPanel : MonoBehaviour
    {
        private static readonly List<UIPanel> Panels = new List<UIPanel>();

        public float alpha = 1f;
        public int depth;
        public UIDrawCall.Clipping clipping;
        public Vector4 clipRange;

        /// <summary>One above the highest depth of the live panels.</summary>
        public static int nextUnusedDepth
        {
            get
            {
                Panels.RemoveAll(p => p == null);
                var max = 0;
                foreach (var p in Panels)
                    max = System.Math.Max(max, p.depth);
                return max + 1;
            }
        }

        public void SetDirty()
        {
        }

        private void Awake()
        {
            Panels.Add(this);
        }

        private void OnDestroy()
        {
            Panels.Remove(this);
        }
    }

    /// <summary>
    /// The host's input: delivers a message to an object only when it is active in the hierarchy and
    /// has an enabled collider, as the code blocks taps by disabling colliders.
    /// </summary>
    public static class UICamera
    {
        public static bool Notify(GameObject go, string message, object arg)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            var collider = go.GetComponent<Collider>();
            if (collider == null || !collider.enabled)
                return false;
            go.SendMessage(message, arg);
            return true;
        }

        public static bool Press(GameObject go, bool isDown)
        {
            return Notify(go, "OnPress", isDown);
        }

        /// <summary>Press, release and click; false when the press did not arrive.</summary>
        public static bool Tap(GameObject go)
        {
            if (!Press(go, true))
                return false;
            Press(go, false);
            Notify(go, "OnClick", null);
            return true;
        }

        public static bool Drag(GameObject go, Vector2 delta)
        {
            return Notify(go, "OnDrag", delta);
        }
    }
}
