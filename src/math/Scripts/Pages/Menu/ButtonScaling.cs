/*
 * Pulses a button's scale between its size at Awake and a slightly enlarged size for as long as
 * the object is enabled. OnEnable starts a looping, auto-reversing Storyboard whose ticks write
 * into the cached transform. OnDisable stops it, and a click stops it the same way.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using UnityEngine;

namespace math.Scripts.Pages.Menu
{
	public class ButtonScaling : MonoBehaviour
	{
		private const float ScalingAmplitude = 0.09f;
		private const double AnimationTime = 0.8;

		private Vector2 _defaultScale;
		private Vector2 _zoomedScale;
		private Transform _cashedTransform;

		private Storyboard _animatingStoryboard;

		#region Implementation of MonoBehaviour
		private void Awake ()
		{
			_cashedTransform = transform;

			// Captured once in Awake, so every later enable pulses from this size rather than from
			// whatever scale the object has then.
			_defaultScale = _cashedTransform.localScale;
			// Each axis grows by ScalingAmplitude, so a scale of 1 by 1 pulses up to 1.09 by 1.09.
			_zoomedScale = new Vector2 (_defaultScale.x + ScalingAmplitude,
			                            _defaultScale.y + ScalingAmplitude);
		}

		private void OnEnable ()
		{
			AnimateButton (_defaultScale, _zoomedScale);
		}

		private void OnDisable ()
		{
			if (_animatingStoryboard != null)
			{
				_animatingStoryboard.Stop ();
			}
		}

		/// <summary>
		/// A click stops the pulse just as disabling does; it only restarts on the next OnEnable.
		/// </summary>
		private void OnClick ()
		{
			OnDisable ();
		}
		#endregion

		#region Implementation of Methods
		private void AnimateButton (Vector2 from, Vector2 to)
		{
			// RepeatForever with AutoReverse keeps it swinging from one scale to the other and
			// back until the storyboard is stopped.
			Vector3Animation animation = new Vector3Animation
			{
				Duration = TimeSpan.FromSeconds (AnimationTime),
				From = from,
				To = to,
				RepeatForever = true,
				AutoReverse = true,
				EasingFunction = new Assets.CyneTec.Unity3D.Animations.EasingFunction.Linear
				{
					EasingMode = Assets.CyneTec.Unity3D.Animations.EasingFunction.EasingMode.EaseOut
				}
			};
			animation.Tick += value =>
			{
				_cashedTransform.localScale = (Vector3)value;
			};

			// Each call adds a fresh Storyboard component to this object, and only the newest is
			// kept for OnDisable to stop.
			_animatingStoryboard = gameObject.AddComponent<Storyboard> ();
			_animatingStoryboard.Children.Add (animation);
			_animatingStoryboard.IsDestroyOnStop = true;
			_animatingStoryboard.Completed += (sender, args) => {};
			_animatingStoryboard.Begin ();
		}
		#endregion
	}
}
