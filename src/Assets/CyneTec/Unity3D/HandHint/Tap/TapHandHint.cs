/*
 * Tap hint in three phases. Play places the hand's parent at InitPosition and plays hand_Appears.
 * Appeared starts a storyboard that moves the parent to TargetPosition over MovingTimeSeconds, and
 * its completion plays hand_Taps. Finished clears IsAnimating, and Stop destroys any move
 * storyboard and returns to hand_Idle.
 */
using UnityEngine;
using System;
using Assets.CyneTec.Unity3D.Animations;

namespace Assets.CyneTec.Unity3D.HandHint.Tap
{
    public class TapHandHint : HandHintBase
    {
		public float MovingTimeSeconds;
		public GameObject TargetObject;
		public Vector2 TargetPosition;

		private GameObject _targetObject;
        private Storyboard _moveStoryboard;

		public void Init(Vector2 from, Vector2 to, TimeSpan movingTime, bool isLocalPosition = false)
		{
			Init(from, isLocalPosition);

			TargetPosition = to;
			// Seconds are kept as a float, so TimeSpan.FromMilliseconds(500) becomes 0.5.
			MovingTimeSeconds = (float)movingTime.TotalSeconds;
		}

        public override void Play()
        {
            IsAnimating = true;

            // Both positions are refreshed from their objects before the hand is placed, so a
            // moved InitObject or TargetObject is picked up on each Play.
            UpdateTargetPosition();

            UpdateInitPosition();
            UpdatePosition(transform.parent, InitPosition); 

            Animator.Play("hand_Appears");
        }

		void UpdateTargetPosition()
		{
			if(TargetObject != null)
			{
				TargetPosition = TargetObject.transform.position;
				_targetObject = TargetObject;
			}
		}

        public override void Stop()
        {
            IsAnimating = false;
            if(_moveStoryboard != null) 
                Destroy(_moveStoryboard);
            Animator.Play("hand_Idle");
        }

        void Appeared()
        {
            Move();
        }

        void Finished()
        {
            IsAnimating = false;
        }

        void Move()
        {
            var moveAnimation = new Vector2Animation {
				Duration = TimeSpan.FromSeconds(MovingTimeSeconds),
				From = InitPosition,
				To = TargetPosition
			};
			moveAnimation.Tick += delegate(object value) {UpdatePosition(gameObject.transform.parent, (Vector2) value);};

            // Any earlier move storyboard is destroyed so two animations never write the position
            // at once.
            if(_moveStoryboard != null)
                Destroy(_moveStoryboard);
            _moveStoryboard = gameObject.AddComponent <Storyboard>();
            _moveStoryboard.Children.Add(moveAnimation);
            _moveStoryboard.Completed += delegate(object sender, EventArgs args) {
                Moved();
            };
            _moveStoryboard.Begin();
        }

        void Moved()
        {
            Animator.Play("hand_Taps");
        }

		protected override void Update ()
		{
			base.Update ();
			// Like the base Update, this reads the target again only when a different target
			// object is assigned.
			if(TargetObject != null && TargetObject != _targetObject)
			{
				TargetPosition = TargetObject.transform.position;
				_targetObject = TargetObject;
			}
		}
	}
}
