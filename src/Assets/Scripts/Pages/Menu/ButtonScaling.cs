/*
 * Pulses a button's scale up and down for as long as the component is enabled. Awake records the
 * starting scale and derives the enlarged one. OnEnable starts an endless, auto-reversing
 * animation between the two, run by a Storyboard component added to the game object. OnDisable
 * stops it, and OnClick calls OnDisable to do the same.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;
using EasingMode = Assets.CyneTec.Unity3D.Animations.EasingFunction.EasingMode;
using Linear = Assets.CyneTec.Unity3D.Animations.EasingFunction.Linear;

namespace Assets.Scripts.Pages.Menu
{
	public class ButtonScaling : MonoBehaviour
	{
		/// <summary>
		/// Added to each axis rather than multiplied, so a default scale of 1.0 pulses up to 1.09.
		/// </summary>
		private const float ScalingAmplitude = 0.09f;
		private const double AnimationTime = 0.8;

		private Vector2 _defaultScale;
		private Vector2 _zoomedScale;

		private Transform _cashedTransform;

		private Storyboard _animatingStoryboard;

		private void Awake()
		{
			// Cached once so the per-tick handler reuses it instead of looking up the transform
			// each frame.
			_cashedTransform = transform;
			_defaultScale = _cashedTransform.localScale;
			// Each axis grows by ScalingAmplitude, so a non-uniform scale keeps its shape.
			_zoomedScale = new Vector2(_defaultScale.x + ScalingAmplitude, _defaultScale.y + ScalingAmplitude);
		}

		private void OnEnable()
		{
			AnimateButton(_defaultScale, _zoomedScale);
		}

		private void OnDisable()
		{
			// The field is null until the first OnEnable has run.
			if(_animatingStoryboard != null)
				_animatingStoryboard.Stop();
		}

		private void OnClick()
		{
			// A click stops the pulse exactly as disabling does, and nothing restarts it until the
			// component is enabled again.
			OnDisable();
		}

		private void AnimateButton(Vector2 from, Vector2 to)
		{
			// RepeatForever combined with AutoReverse makes the scale run from, to, from again,
			// until the storyboard is stopped.
			var animation = new Vector3Animation
			                {
			                	Duration = TimeSpan.FromSeconds(AnimationTime),
			                	From = from,
			                	To = to,
			                	RepeatForever = true,
			                	AutoReverse = true,
			                	EasingFunction = new Linear {EasingMode = EasingMode.EaseOut}
			                };

			animation.Tick += delegate(object value)
			                  {
			                  	// Tick delivers the value boxed as object, so it is unboxed to
			                  	// Vector3 here.
			                  	_cashedTransform.localScale = (Vector3) value;
			                  };

			// Every call adds a new Storyboard component, and the field keeps only the latest one.
			_animatingStoryboard = gameObject.AddComponent<Storyboard>();
			_animatingStoryboard.Children.Add(animation);
			_animatingStoryboard.IsDestroyOnStop = true;

			_animatingStoryboard.Completed += delegate
			                                  {
			                                  };
			_animatingStoryboard.Begin();
		}
	}
}
