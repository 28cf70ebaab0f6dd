/*
 * Hand hint that presses, drags an optional object from InitPosition to TargetPosition and
 * releases it. Play positions the hand and fires the Press trigger. Taken then starts the move
 * storyboard and raises Onpressed. When the storyboard completes it fires Unpress and, if
 * requested, slides ObjectToMove back. VisualUnpressed raises Unpressed, and UnpressFinished
 * clears IsAnimating. Stop cancels any movement, resets the animator and raises Stopped.
 * _movingStoryboard holds one storyboard at a time, since each new one destroys the previous one.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.HandHint.Drag
{
	public class DragHandHint : HandHintBase
	{
		public Transform ObjectToMove;
		public float MovingTimeSeconds;
		public GameObject TargetObject;
		public Vector2 TargetPosition;
        public bool NeedMoveObjectBack = true;
		public float MovingBackTimeSeconds;
		public Vector2 AttachPointOffset;

		private GameObject _targetObject;
		private Storyboard _movingStoryboard;

		/// <summary>
		/// These callbacks can be set from outside but only read, and so only invoked, inside this
		/// class.
		/// </summary>
		public Action Unpressed {
			private get;
			set;
		}

		public Action Onpressed
		{
			private get; 
			set;
		}

		protected virtual void OnPressed()
		{
			Action h = Onpressed;
			if (h != null) 
				h();
		}

		protected virtual void OnUnpressed()
		{
			Action h = Unpressed;
			if (h != null) 
				h();
		}

		public Action Stopped
		{
			private get; 
			set;
		}

		protected virtual void OnStopped()
		{
			Action h = Stopped;
			if (h != null) 
				h();
		}

		/// <summary>
		/// TimeSpans are stored as float seconds in the serialized fields. The shorter overloads
		/// pass a zero offset, and the shortest also passes no move-back.
		/// </summary>
		public void Init(Vector2 from, Vector2 to, TimeSpan movingTime, Transform objectToMove, bool needMoveBack, TimeSpan movingBackTime, Vector2 attachPointOffset, bool isLocalPosition = false)
		{
			Init(from, isLocalPosition);

			TargetPosition = to;
			MovingTimeSeconds = (float)movingTime.TotalSeconds;
			ObjectToMove = objectToMove;
			NeedMoveObjectBack = needMoveBack;
			MovingBackTimeSeconds = (float)movingBackTime.TotalSeconds;
			AttachPointOffset = attachPointOffset;
		}


		public void Init(Vector2 from, Vector2 to, TimeSpan movingTime, Transform objectToMove, bool needMoveBack, TimeSpan movingBackTime, bool isLocalPosition = false)
		{
			Init(from, to, movingTime, objectToMove, needMoveBack, movingBackTime, Vector2.zero, isLocalPosition);
		}
		
		/// <summary>
		/// This overload turns NeedMoveObjectBack off even though the field defaults to true.
		/// </summary>
		public void Init(Vector2 from, Vector2 to, TimeSpan movingTime, Transform objectToMove, bool isLocalPosition = false)
		{
			Init(from, to, movingTime, objectToMove, false, TimeSpan.Zero, Vector2.zero, isLocalPosition);
		}

		public override void Play()
		{
			IsAnimating = true;
			UpdateTargetPosition();
			UpdateInitPosition();
			// Only the hand's parent gets the offset, while ObjectToMove follows the raw path.
			// With InitPosition (0,0) and offset (0.5,-0.2), the hand starts at (0.5,-0.2) and
			// during the move stays 0.5 right of and 0.2 below the object.
			UpdatePosition(transform.parent, InitPosition + AttachPointOffset);
			Animator.SetTrigger("Press");
		}

		public override void Stop()
		{
			IsAnimating = false;
			if(_movingStoryboard != null)
				Destroy(_movingStoryboard);
			// Both triggers are reset so a pending Press or Unpress cannot replay the gesture
			// after Idle.
			Animator.ResetTrigger("Press");
			Animator.ResetTrigger("Unpress");
			Animator.Play("Idle");
			OnStopped();
		}

		void VisualUnpressed()
		{
			OnUnpressed();
		}

		void Taken()
		{
			StartMoveAnimation(InitPosition, TargetPosition);
			OnPressed();
		}

		void UnpressFinished()
		{
			IsAnimating = false;
		}

		private void StartMoveAnimation(Vector2 from, Vector2 to)
		{
			var moveAnimation = new Vector2Animation {
				Duration = TimeSpan.FromSeconds(MovingTimeSeconds),
				From = from,
				To = to
			};
			moveAnimation.Tick += delegate(object value) {
				UpdatePosition(gameObject.transform.parent, (Vector2) value + AttachPointOffset); 
				if (ObjectToMove != null)
				{
					UpdatePosition(ObjectToMove, (Vector2) value);
				}
			};

			if (_movingStoryboard != null)
				Destroy (_movingStoryboard);
			_movingStoryboard = gameObject.AddComponent<Storyboard> ();
			_movingStoryboard.Children.Add (moveAnimation);
			_movingStoryboard.Completed += delegate(object sender, EventArgs args) {
				Animator.SetTrigger("Unpress");
                // Only ObjectToMove returns. The hand stays at TargetPosition plus the offset.
                if (NeedMoveObjectBack && ObjectToMove != null)                    
                    MoveObjectBack();
			};
			_movingStoryboard.Begin ();
		}

		private void MoveObjectBack()
		{
			var moveAnimation = new Vector2Animation {
				Duration = TimeSpan.FromSeconds(MovingBackTimeSeconds),
				From = TargetPosition,
				To = InitPosition
			};
			moveAnimation.Tick += delegate(object value) {
				UpdatePosition(ObjectToMove, (Vector2) value); 
			};
            if (_movingStoryboard != null)
			Destroy (_movingStoryboard);
			_movingStoryboard = gameObject.AddComponent<Storyboard> ();
			_movingStoryboard.Children.Add (moveAnimation);
			_movingStoryboard.Begin ();
		}

		protected override void Update()
		{
			base.Update ();
			// TargetPosition is read again only when a different object is assigned. Later motion
			// of the same object is picked up only when Play calls UpdateTargetPosition. The
			// Vector3 position is narrowed to a Vector2, which drops z.
			if(TargetObject != null && TargetObject != _targetObject)
			{
				TargetPosition = TargetObject.transform.position;
				_targetObject = TargetObject;
			}
		}

		void UpdateTargetPosition()
		{
			if(TargetObject != null)
			{
				TargetPosition = TargetObject.transform.position;
				_targetObject = TargetObject;
			}
		}
	}
}
