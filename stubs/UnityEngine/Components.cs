// Stand-in for the Unity engine: the built-in components the scripts use. They hold their data;
// there is no renderer and no physics simulation.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 1;

        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main
        {
            get { return FindObjectOfType<Camera>(); }
        }
    }

    public class Collider : Component
    {
        [SerializeField] private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    public class Joint2D : Behaviour
    {
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 connectedAnchor;
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>Records the state and triggers asked for; clips and their events do not run.</summary>
    public class Animator : Behaviour
    {
        public string State;

        public void Play(string stateName)
        {
            State = stateName;
        }

        public void SetTrigger(string name)
        {
            State = name;
        }

        public void ResetTrigger(string name)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Scrollbar : Behaviour
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }
    }
}
