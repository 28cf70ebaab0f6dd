/*
 * Plays a number's sound when a flower is tapped and fades the flower to half its alpha and back.
 * Taps are ignored until the fade finishes.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;

namespace Assets.Scripts.Pages.FindSolution
{
	public class FlowerController : MonoBehaviour
	{
		private const int EnSoundsCount = 20;

		public UISprite FlowerSprite;
		[HideInInspector]
		public int Index;

		private readonly TimeSpan _flowerAnimationTime = TimeSpan.FromMilliseconds(350);

		private Storyboard _storyboard;
		private bool _isAnimating;

		private void OnClick()
		{
			if (_isAnimating) return;
			// Sounds exist only for indexes 1 to 20; other flowers still fade but make no sound.
			if (Index >= 1 && Index <= EnSoundsCount)
				Application.AppMediaPlayer.PlayLocalizedSound(MediaPlayer.NumbersPrefix + Index);

			if (_storyboard != null) Destroy(_storyboard);
			_storyboard = gameObject.AddComponent<Storyboard>();

			var from = FlowerSprite.alpha;
			// With an alpha of 1, the sprite fades to 0.5 and, through AutoReverse, returns to 1
			// over the 350 ms animation.
			var to = from / 2;
			var animation = new DoubleAnimation
			{
				AutoReverse = true,
				Duration = _flowerAnimationTime,
				From = from,
				To = to
			};
			animation.Tick += y => FlowerSprite.alpha = (float)y;
			_storyboard.Children.Add(animation);

			_isAnimating = true;
			_storyboard.Completed += (sender, args) => { _isAnimating = false; };
			_storyboard.Begin();
		}
	}
}
