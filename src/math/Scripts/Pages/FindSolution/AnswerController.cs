/*
 * Makes one answer label tappable. A tap asks the Click delegate for a follow-up action, bounces
 * the answer 20 units up and back, and runs that action when the bounce completes. Taps during a
 * bounce are ignored, and Visible hides or shows only the label.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.FindSolution
{
    public class AnswerController : MonoBehaviour
    {
        private const int AnimationOffsetY = 20;
        public UILabel Text;
        /// <summary>
        /// Takes the tapped label text and returns an action to run after the bounce, which may be
        /// null. It must be set before the first tap.
        /// </summary>
        public Func<string, Action> Click;

        private Storyboard _storyboard;

        private bool _isAnimating;

        public Transform Transform;

        private readonly TimeSpan _animationTime = TimeSpan.FromMilliseconds(100);

        private void OnClick()
        {
            if (!_isAnimating)
                Animate();
        }

        private void Animate()
        {
            _isAnimating = true;
            // Click runs when the tap starts, not when the bounce ends; only the action it returns
            // waits.
            var callbackAction = Click(Text.text);

            if (_storyboard != null)
                Destroy(_storyboard);

            _storyboard = gameObject.AddComponent<Storyboard>();

            // The position is read now, so x stays fixed and the auto-reversed bounce comes back
            // to the current height.
            var from = Transform.localPosition.y;
            var x = Transform.localPosition.x;

            var to = Transform.localPosition.y + AnimationOffsetY;

            var doubleAnimation = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = true,
                Duration = _animationTime,
                EasingFunction = new Assets.CyneTec.Unity3D.Animations.EasingFunction.CubicEase { EasingMode = Assets.CyneTec.Unity3D.Animations.EasingFunction.EasingMode.EaseOut },
                From = from,
                To = to
            };
            doubleAnimation.Tick += y =>
            {
                Transform.localPosition = new Vector2(x, (float)y);
            };
            _storyboard.Children.Add(doubleAnimation);

            _storyboard.Completed += (sender, args) =>
            {
                _isAnimating = false;
                if (callbackAction != null)
                    callbackAction();
            };

            _storyboard.Begin();
        }

        public void Visible(bool show)
        {
            Text.enabled = show;
        }
    }
}
