// Stand-in for the Unity engine: Transform, the hierarchy with local position, rotation and scale.
// Setting parent keeps the world transform; SetParent(p, false) keeps the local one.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
        }

        public Vector3 lossyScale
        {
            // Scales multiply per axis without the parents' rotation; Unity derives lossyScale
            // from the world matrix, so under a rotated, non-uniformly scaled parent the two
            // differ.
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = _parent == null ? point : _parent.InverseTransformPoint(point);
            var d = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Divide(d.x, localScale.x), Divide(d.y, localScale.y), Divide(d.z, localScale.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            bool wasLive = gameObject.IsLive;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                localPosition = p == null ? worldPosition : p.InverseTransformPoint(worldPosition);
                localRotation = p == null ? worldRotation : Quaternion.Inverse(p.rotation) * worldRotation;
                var parentScale = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            bool isLive = gameObject.IsLive;
            if (!wasLive && isLive) EngineHost.Activated(gameObject);
            else if (wasLive && !isLive) EngineHost.Deactivated(gameObject);
        }

        internal void SetParentRaw(Transform p)
        {
            if (_parent != null) _parent._children.Remove(this);
            _parent = p;
            if (p != null) p._children.Add(this);
        }

        internal void CopyLocalFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }
    }
}
