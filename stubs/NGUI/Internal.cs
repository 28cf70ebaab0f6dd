// Stands in for the NGUI toolkit: the widget base, tools, event listener, event delegate and draw call types.
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    /// <summary>A drawn rectangle holding its colour, size and draw order; the pivot is its centre.</summary>
    public class UIWidget : MonoBehaviour
    {
        public Color color = Color.white;
        public int width = 100;
        public int height = 100;
        public int depth;

        public virtual float alpha
        {
            get { return color.a; }
            set { var c = color; c.a = value; color = c; }
        }

        /// <summary>The nearest panel on this object or up the hierarchy.</summary>
        public NGUI.Scripts.UI.UIPanel panel
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var p = t.GetComponent<NGUI.Scripts.UI.UIPanel>();
                    if (p != null)
                        return p;
                }
                return null;
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right in world space (rotation ignored).</summary>
        public Vector3[] worldCorners
        {
            get
            {
                Vector3 p = transform.position, s = transform.lossyScale;
                float w = width * s.x / 2, h = height * s.y / 2;
                return new[]
                {
                    new Vector3(p.x - w, p.y - h, p.z), new Vector3(p.x - w, p.y + h, p.z),
                    new Vector3(p.x + w, p.y + h, p.z), new Vector3(p.x + w, p.y - h, p.z)
                };
            }
        }

        public virtual void MarkAsChanged()
        {
        }

        public virtual void MakePixelPerfect()
        {
        }
    }

    public class UIDrawCall
    {
        public enum Clipping
        {
            None,
            AlphaClip
        }
    }

    public class EventDelegate
    {
        public delegate void Callback();

        private readonly Callback _call;

        public EventDelegate(Callback call)
        {
            _call = call;
        }

        public void Execute()
        {
            if (_call != null)
                _call();
        }
    }

    /// <summary>Receives the input messages of its object and raises the matching delegates.</summary>
    public class UIEventListener : MonoBehaviour
    {
        public delegate void VoidDelegate(GameObject go);
        public delegate void BoolDelegate(GameObject go, bool state);

        public VoidDelegate onClick;
        public BoolDelegate onPress;

        public static UIEventListener Get(GameObject go)
        {
            return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
        }

        private void OnClick()
        {
            if (onClick != null)
                onClick(gameObject);
        }

        private void OnPress(bool isPressed)
        {
            if (onPress != null)
                onPress(gameObject, isPressed);
        }
    }

    public static class NGUITools
    {
        /// <summary>Instantiates the prefab under parent with an identity local transform and the parent's layer.</summary>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            var go = Object.Instantiate(prefab);
            if (parent != null)
            {
                go.transform.parent = parent.transform;
                go.layer = parent.layer;
            }
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            return go;
        }

        /// <summary>The topmost ancestor.</summary>
        public static GameObject GetRoot(GameObject go)
        {
            var t = go.transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject;
        }
    }
}
