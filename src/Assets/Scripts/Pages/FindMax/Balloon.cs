/*
 * A numbered balloon in the find-largest game. SetBallon sets its number, sprite, screen-based
 * scale and click callback. Loop, MoveDown and MoveUp each run a single vertical DoubleAnimation
 * through PlayBalloonAnimation, which replaces the previous Storyboard component. A click disables
 * the collider and reports the balloon together with the number parsed back from its label.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Pages.FindMax {
	using CyneTec.Unity3D.Animations;
	using CyneTec.Unity3D.Animations.EasingFunction;

	public class Balloon : MonoBehaviour {

		private const float LocalScaleCoef = 1.3f;
		private const string BalloonSpriteName = "balloon_";
		
		public UILabel Label;
		public UISprite Sprite;
		public BoxCollider BoxCollider;

		/// <summary>
		/// Scales against a 1366x765 reference, taking the larger ratio. Example: a 1920x1080
		/// screen gives max(1.412, 1.406) = 1.412, and times LocalScaleCoef about 1.84.
		/// </summary>
		private readonly float _scaleCoef = Mathf.Max(Screen.height / 765f, Screen.width / 1366f);
		
		private Action<Balloon, int> _clickCallback;
		
		private readonly TimeSpan _loopDuration = TimeSpan.FromMilliseconds(4000);
		private readonly TimeSpan _moveUpDuration = TimeSpan.FromMilliseconds(800);
		/// <summary>
		/// With waitForBegin, Random.Range(-800, 0) picks a BeginTime from -800 to -1 ms, giving
		/// each balloon its own offset.
		/// </summary>
		private readonly TimeSpan _waitDuration = TimeSpan.FromMilliseconds(-800);

		private Storyboard _balloonAnimationStoryboard;

		private int GetNumber
        {
			get {
				// Relies on SetBallon having written an integer to the label; any other text makes
				// int.Parse throw.
				return int.Parse(Label.text);
            }
        }

		public void SetBallon(int number, int spriteNum, Action<Balloon, int> callback)
		{
			BoxCollider.enabled = true;
			Label.text = number.ToString();
			Sprite.spriteName = BalloonSpriteName + spriteNum;
			var scale = _scaleCoef * LocalScaleCoef;
			Sprite.transform.localScale = new Vector2(scale, scale);
			_clickCallback = callback;
		}
		
		public void Loop(float from, float to)
		{
			// Moves between from and to with a 4 s duration, repeating and reversing with no end,
			// so Completed and a callback are never needed.
			PlayBalloonAnimation(transform, from, to, _loopDuration, null, false, true, true);
		}
		
		public void MoveDown(float from, float to, TimeSpan durationTime, bool waitForBegin = false, Action callback = null)
		{
			PlayBalloonAnimation(transform, from, to, durationTime, callback, waitForBegin, false, false);
		}
		
		public void MoveUp(float to, Action callback = null)
		{
			// Starts from the current height, so the balloon rises from wherever an earlier
			// animation left it.
			PlayBalloonAnimation(transform, transform.localPosition.y, to, _moveUpDuration, callback);
		}

		private void PlayBalloonAnimation(Transform tr, float from, float to, TimeSpan durationTime, Action callback = null, bool waitForBegin = false, bool repeat = false, bool autoReverse = false)
		{
			if (_balloonAnimationStoryboard != null)
			{
				// Only one Storyboard is kept per balloon; each new animation first removes the
				// previous component.
				Destroy(_balloonAnimationStoryboard);
			}

			_balloonAnimationStoryboard = gameObject.AddComponent<Storyboard>();

			var doubleAnimation = new DoubleAnimation
				                      {
					                      RepeatForever = repeat, 
										  AutoReverse = autoReverse, 
									      Duration = durationTime,
									      From = from,
									      To = to,
									      BeginTime = TimeSpan.FromMilliseconds(waitForBegin ? Random.Range(_waitDuration.Milliseconds, 0) : 0),
				                          EasingFunction = new PowerEase
				                                               {
					                                               EasingMode = EasingMode.EaseInOut,
					                                               Power = 2.0f
				                                               }
			                      };

			// Only y is animated. Assigning a Vector2 keeps x and sets z to 0.
			doubleAnimation.Tick += value => tr.localPosition = new Vector2(tr.localPosition.x, (float)value);
			_balloonAnimationStoryboard.Children.Add(doubleAnimation);
			_balloonAnimationStoryboard.Completed += (sender, args) =>
				                                         {
					                                         _balloonAnimationStoryboard.Stop();
					                                         if (callback != null)
						                                         callback();
				                                         };
			_balloonAnimationStoryboard.Begin();
		}

		private void OnClick()
		{
			// Disabled so further clicks cannot report the balloon again until SetBallon
			// re-enables it.
			BoxCollider.enabled = false;
			if (_clickCallback != null)
			{
				_clickCallback(this, GetNumber);
			}
		}
	}
}
