/*
 * Immutable description of one pointer event: an id, the action, a three-component position and a
 * two-component delta. All four are set once in the constructor and exposed through read-only
 * properties.
 */
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Input
{
    public class Pointer
    {
        private readonly PointerActionEnum _action;
        private readonly int _id;
        private readonly Vector3 _position;
        private readonly Vector2 _delta;

        public Pointer(int id, PointerActionEnum action, Vector3 position, Vector2 delta)
        {
            _id = id;
            _action = action;
            _position = position;
            _delta = delta;
        }

        public int Id
        {
            get { return _id; }
        }

        public PointerActionEnum Action
        {
            get { return _action; }
        }

        public Vector3 Position
        {
            get { return _position; }
        }

        public Vector2 Delta
        {
            get { return _delta; }
        }
    }
}
