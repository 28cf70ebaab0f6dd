/*
 * Base component for touchable scene objects: it caches the object's BoxCollider in Awake and uses
 * its enabled flag as the interaction switch, exposes local scale and position, and stops every
 * Storyboard on the object. Subclasses that override Awake need to call this one so the collider
 * is cached.
 */
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Input {
	public class PlayableMonoBehaviour : MonoBehaviour {
		private BoxCollider _boxCollider;

		/// <summary>
		/// Reading or setting this before Awake, or on an object without a BoxCollider, throws
		/// because _boxCollider is still null.
		/// </summary>
		public bool IsUserInteractionEnabled
		{
			get { return _boxCollider.enabled; }
			set { _boxCollider.enabled = value; }
		}

		public BoxCollider BoxCollider
		{
			get { return _boxCollider; }
		}

		public Vector3 Scale
		{
			get { return gameObject.transform.localScale; }
			set { gameObject.transform.localScale = value; }
		}

		public Vector3 Position
		{
			get { return gameObject.transform.localPosition; }
			set { gameObject.transform.localPosition = value; }
		}

        public void StopAllAnimations()
		{
			var storyboards = gameObject.GetComponents<Storyboard>();
			foreach (var storyboard in storyboards)
			{
				storyboard.Stop();
			}
		}

		#region MonoBehaviour Implementation 
		public virtual void Awake()
		{
			_boxCollider = gameObject.GetComponent<BoxCollider>();
		}

		public virtual void Start()
		{
		}

		public virtual void Update()
		{
		}
		#endregion
	}
}
