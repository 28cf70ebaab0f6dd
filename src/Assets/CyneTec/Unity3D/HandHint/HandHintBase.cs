/*
 * Shared base for hand hints. It finds the Animator among the children and keeps a start position,
 * either set by Init or read from InitObject. It writes positions in world or local space
 * depending on IsLocalPosition. Disabling the component calls Stop.
 */
using UnityEngine;

namespace Assets.CyneTec.Unity3D.HandHint
{
    public abstract class HandHintBase : MonoBehaviour
    {
        protected Animator Animator;
		public GameObject InitObject;
		public Vector2 InitPosition;
		public bool IsLocalPosition;
		private GameObject _initObject;

		public bool IsAnimating { get; protected set; }

        public abstract void Play();

        public abstract void Stop();

		protected void Init(Vector2 from, bool isLocalPosition)
		{
			IsAnimating = false;

			InitPosition = from;
			IsLocalPosition = isLocalPosition;
		}

        protected virtual void Awake()
        {
            Animator = GetComponentInChildren<Animator>();
        }

		protected virtual void Update () {
			// Only a newly assigned InitObject is read here. UpdateInitPosition reads it again
			// unconditionally.
			if(InitObject != null && InitObject != _initObject)
			{
				InitPosition = InitObject.transform.position;
				_initObject = InitObject;
			}
		}

		private void OnDisable()
		{
			Stop();
		}

		protected void UpdateInitPosition ()
		{
			if(InitObject != null)
			{
				InitPosition = InitObject.transform.position;
				_initObject = InitObject;
			}
		}

		protected void UpdatePosition(Transform targetTransform, Vector2 value)
		{
			if(IsLocalPosition)
			{
				targetTransform.localPosition = value;
			}
			else
			{
				targetTransform.position = value;
			}
		}
    }
		 
}
