using System.Collections.Generic;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Layout
{
    /// <summary>
    /// Vertical list: the active children stand one under another from the list's origin down, in
    /// the order of their names ("0.Title", "1.Radio", ...).
    /// </summary>
    public class UIList : MonoBehaviour
    {
        /// <summary>
        /// Set to lay the list out again in the coming LateUpdate.
        /// </summary>
        public bool Reposition;

        private void LateUpdate()
        {
            if (Reposition)
            {
                Reposition = false;
                OnReposition();
            }
        }

        /// <summary>
        /// Lays the children out at once. A child is as high as its BoxCollider, or else its
        /// widget, times its scale.
        /// </summary>
        public void OnReposition()
        {
            var children = new List<Transform>();
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                    children.Add(child);
            }
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

            float top = 0;
            foreach (var child in children)
            {
                child.localPosition = new Vector3(child.localPosition.x, top, child.localPosition.z);
                top -= Height(child) * child.localScale.y;
            }
        }

        private static float Height(Transform child)
        {
            var boxCollider = child.GetComponent<BoxCollider>();
            if (boxCollider != null)
                return boxCollider.size.y;
            var widget = child.GetComponent<UIWidget>();
            return widget != null ? widget.height : 0;
        }
    }
}
