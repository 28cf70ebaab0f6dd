/*
 * Handles a tappable answer label: it reports its text through Click, plays a short upward bounce,
 * and then runs the action Click returned. The animating flag drops any taps during the bounce.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;

namespace Assets.Scripts.Pages.FindSolution
{
	public class AnswerController : MonoBehaviour
	{
		private const int AnimationOffsetY = 20;

		public UILabel Text;
		public Func<string, Action> Click;

		private readonly TimeSpan _animationTime = TimeSpan.FromMilliseconds(100);
		private Storyboard _storyboard;
		private bool _isAnimating;

		public Transform Transform;

		private void OnClick()
		{
			// Taps during a bounce are ignored, so Click fires once per completed bounce.
			if (!_isAnimating) Animate();
		}

		private void Animate()
		{
			_isAnimating = true;
			// Click runs right away with the label text, but the action it returns waits for the
			// bounce to finish.
			Action callbackAction = Click(Text.text);

			// Any previous Storyboard component is removed so one is not added per tap.
			if (_storyboard != null) Destroy(_storyboard);
			_storyboard = gameObject.AddComponent<Storyboard>();

			float from = Transform.localPosition.y;
			float x = Transform.localPosition.x;
			// AutoReverse makes the label move up 20 units and back to its starting y within 100
			// ms.
			float to = Transform.localPosition.y + AnimationOffsetY;
			var animation = new DoubleAnimation
			{
				AutoReverse = true,
				Duration = _animationTime,
				EasingFunction = new EasingFunction.CubicEase { EasingMode = EasingFunction.EasingMode.EaseOut },
				From = from,
				To = to
			};
			animation.Tick += y => Transform.localPosition = new Vector2(x, (float)y);
			_storyboard.Children.Add(animation);
			_storyboard.Completed += (sender, args) =>
			{
				_isAnimating = false;
				if (callbackAction != null) callbackAction();
			};
			_storyboard.Begin();
		}

		public void Visible(bool show)
		{
			Text.enabled = show;
		}
	}
}
