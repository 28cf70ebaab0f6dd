/*
 * Base for popups that slide in from above when they awake and slide down out of view on Close,
 * moving the Transform the subclass gives as ObjectForOpenCloseAnimation. Each slide runs in a
 * Storyboard together with a second animation whose 0 to 1 progress goes to
 * EnableDisableAnimationTick. When closing, that progress is reversed. Close holds its callback in
 * a field until the close Storyboard completes, and OnDisable runs it if the popup is disabled
 * first. OnDestroy raises ClosedEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using UnityEngine;
using EasingFunction = Assets.CyneTec.Unity3D.Animations.EasingFunction;

namespace Assets.CyneTec.Unity3D.Popup
{
    public abstract class PopUpBase : MonoBehaviour
    {
        /// <summary>
        /// Invoked on every tick of the progress animation with no null check, so a handler must be
        /// attached before a Storyboard starts. Both subclasses here add theirs in Awake before
        /// calling base.Awake.
        /// </summary>
        public SimpleAnimationBase.AnimationTickEventHandler EnableDisableAnimationTick;
        /// <summary>
        /// Static, so it switches the animations for every popup at once. It is read in Awake,
        /// again after the one-frame wait, and in Close.
        /// </summary>
        public static bool AnimateOpenClose = true;
        /// <summary>
        /// Callback of the last Close that has not run yet.
        /// </summary>
        private Action _onPopupDestroy;

        [Range(0, 1)]
        public float MaxAlphaForGrayBackground = 0.5f;

        /// <summary>
        /// A null value turns off both the open and the close animation, and Close then calls its
        /// callback at once.
        /// </summary>
        protected abstract Transform ObjectForOpenCloseAnimation { get; }

        public event Action ClosedEvent;

        protected virtual void OnClosedEvent()
        {
            var handler = ClosedEvent;

            if (handler != null)
                handler();
        }

        protected virtual void Awake()
        {
            if (AnimateOpenClose && ObjectForOpenCloseAnimation != null)
            {
                StartCoroutine(AnimateOpenCoroutine());
            }
        }

        protected virtual IEnumerator AnimateOpenCoroutine()
        {
            // The moved object is hidden for one frame so it is not drawn at its layout position
            // before the animation moves it off screen. The popup's own object is moved off
            // screen instead, as hiding it would stop this coroutine.
            if (ObjectForOpenCloseAnimation == transform)
                transform.localPosition = new Vector3(transform.localPosition.x, Screen.height / transform.localScale.y);
            else
                ObjectForOpenCloseAnimation.gameObject.SetActive(false);
            yield return new WaitForEndOfFrame();

            if (AnimateOpenClose && ObjectForOpenCloseAnimation != null)
            {
                ObjectForOpenCloseAnimation.gameObject.SetActive(true);

                AnimateOpen(ObjectForOpenCloseAnimation);
            }
        }

        private void AnimateOpen(Transform objectToMove)
        {
            // Placed at the start value before the Storyboard runs. The height is divided by the
            // popup's own Y scale, not the moved object's: with a 1280 pixel screen and a scale of
            // 2, the object starts at local Y 640 and eases to 0.
            objectToMove.localPosition = new Vector3(objectToMove.localPosition.x, Screen.height / transform.localScale.y);

            var animation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.6),
                EasingFunction = new BackEase { EasingMode = EasingFunction.EasingMode.EaseOut },
                From = Screen.height / transform.localScale.y,
                To = 0.0f
            };
            animation.Tick += (value) =>
            {
                objectToMove.localPosition = new Vector3(objectToMove.localPosition.x, (float)(value));
            };

            var alphaAnimation = new DoubleAnimation
            {
                Duration = animation.Duration,
                EasingFunction = animation.EasingFunction,
                From = 0,
                To = 1
            };

            alphaAnimation.Tick += (progress) =>
            {
                EnableDisableAnimationTick(progress);
            };

            // A new Storyboard component is added to the popup for each slide.
            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(animation);
            storyboard.Children.Add(alphaAnimation);

            storyboard.Begin();
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDestroy()
        {
            // Fires whenever the popup is destroyed, whether or not Close was called.
            OnClosedEvent();
        }


        /// <summary>
        /// Unity calls this before OnDestroy, so a popup destroyed during its close slide still
        /// runs the pending Close callback, ahead of ClosedEvent. It also runs when the popup is
        /// only deactivated.
        /// </summary>
        private void OnDisable()
        {
            if (_onPopupDestroy != null)
                _onPopupDestroy();

            _onPopupDestroy = null;
        }

        /// <summary>
        /// The callback is stored before animating so OnDisable can still run it if the popup goes
        /// away mid-animation. The normal paths clear it before calling it, so it runs once.
        /// </summary>
        public virtual void Close(Action onComplete)
        {
            _onPopupDestroy = onComplete;

            if ( AnimateOpenClose && ObjectForOpenCloseAnimation != null )
            {
                // Input is switched off before the slide so the leaving popup gets no touches. The
                // base hook does nothing.
                DisableTouches();

                AnimateClose( ObjectForOpenCloseAnimation, onComplete );
            }
            else
            {
                // Cleared before the call so an OnDisable triggered by the callback does not run
                // it a second time.
                _onPopupDestroy = null;
                if ( onComplete != null )
                    onComplete();
            }
        }

        private void AnimateClose( Transform objectToMove, Action onComplete )
        {
            objectToMove.localPosition = new Vector3( objectToMove.localPosition.x, 0 );

            var animation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds( 0.6 ),
                EasingFunction = new BackEase { EasingMode = EasingFunction.EasingMode.EaseIn, Amplitude = 1.0f},
                From = 0,
                To = -Screen.height / transform.localScale.y
            };
            animation.Tick += (value) =>
            {
                objectToMove.localPosition = new Vector3(objectToMove.localPosition.x, (float)(value));
            };

            var alphaAnimation = new DoubleAnimation
            {
                Duration = animation.Duration,
                EasingFunction = animation.EasingFunction,
                From = 0,
                To = 1
            };

            alphaAnimation.Tick += ( progress ) =>
            {
                // Reversed so the handler receives 1 down to 0. An animation progress of 0.25 is
                // passed as 0.75.
                EnableDisableAnimationTick( 1 - ( float )( progress ) );
            };

            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add( animation );
            storyboard.Children.Add( alphaAnimation );
            storyboard.Completed += ( sender, args ) =>
                {
                    // Cleared first so a later OnDisable does not run the callback again.
                    _onPopupDestroy = null;
                    if ( onComplete != null )
                        onComplete();
                };

            storyboard.Begin();
        }

        protected virtual void DisableTouches()
        {
        }
    }
}
