/*
 * Swipe hint: Play places the hand's parent at InitPosition, orients the hand for Direction and
 * plays the hand_swipe animation. Finished or Stop clears IsAnimating.
 */
using UnityEngine;
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine.UI;

namespace Assets.CyneTec.Unity3D.HandHint.Swipe
{
    public class SwipeHandHint : HandHintBase
    {
        public Scrollbar.Direction Direction;

		public void Init(Vector2 from, Scrollbar.Direction direction, bool isLocalPosition = false)
		{
			Init(from, isLocalPosition);

            Direction = direction;
        }

        public override void Play()
        {
            IsAnimating = true;
			UpdateInitPosition();
			UpdatePosition(transform.parent, InitPosition);

            // Rotation and scale are reset first so a previous direction does not carry over.
            // Without the reset, a LeftToRight swipe that follows a BottomToTop one would stay
            // rotated by 90°.
            InitTransform();

            switch (Direction)
            {
                case Scrollbar.Direction.LeftToRight:
                    transform.localScale = Vector3.one;
                    break;
                case Scrollbar.Direction.RightToLeft:
                    // Mirroring on x reverses the horizontal swipe.
                    transform.localScale = new Vector3(-1, 1, 1);
                    break;
                case Scrollbar.Direction.BottomToTop:
                    var angles = transform.localEulerAngles;
                    // Vertical directions rotate the horizontal swipe by +90° or -90° around z
                    // instead of mirroring it.
                    angles.z = 90;
                    transform.localEulerAngles = angles;
                    break;
                case Scrollbar.Direction.TopToBottom:
                    angles = transform.localEulerAngles;
                    angles.z = -90;
                    transform.localEulerAngles = angles;
                    break;
            }

            Animator.Play("hand_swipe");
        }

        private void InitTransform()
        {
            var angles = transform.localEulerAngles;
            angles.z = 0;
            transform.localEulerAngles = angles;

            transform.localScale = Vector3.one;
        }

        public override void Stop()
        {
            IsAnimating = false;
            // Stop leaves the rotation and mirroring in place. The next Play resets them.
            Animator.Play("Idle");
        }

        void Finished()
        {
            IsAnimating = false;
        }
    
    }

}
