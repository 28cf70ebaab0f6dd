/*
 * Swaps a theme item's real background for a duplicate texture, plays a short scale pulse on the
 * duplicate, then restores the real background and runs the caller's callback. PrepareAnimation
 * must be called before AnimateCompleteAction. It copies the texture and caches the transform that
 * the animation drives, which is otherwise null. Each run replaces any earlier Storyboard
 * component on the same GameObject.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.Scripts.Pages.Rewards
{
    public class RewardThemeItemController : MonoBehaviour
    {
        public UIButtonSimple ButtonSimple;
        public GameObject LockedObject;
        ///     Used for background while selecting theme.
        public UITexture MainBackground;
        ///     Used in animation.
        public UITexture FakeBackground;

        private Transform _fakeBackgroundTransform;
        private Storyboard _storyboard;

        /// <summary>
        /// Preparing to animation.
        /// </summary>
        public void PrepareAnimation()
        {
            // The texture is copied first so the duplicate looks identical, and disabling the main
            // background two lines later causes no visible change.
            FakeBackground.mainTexture = MainBackground.mainTexture;
            FakeBackground.gameObject.SetActive(true);
            MainBackground.enabled = false;
            // Cached here and read by AnimateCompleteAction and by the completion handler, so it
            // stays null until this method has run.
            _fakeBackgroundTransform = FakeBackground.transform;
        }

        /// <summary>
        /// Animates complete action.
        /// </summary>
        /// <param name="finishAction">The finish action.</param>
        public void AnimateCompleteAction(Action finishAction)
        {
            AnimateObject(_fakeBackgroundTransform, finishAction);
        }

        private void AnimateObject(Transform targetTransform, Action finishAction = null)
        {
            // An earlier storyboard component is destroyed so that only one set of animations
            // writes the scale at a time.
            if (_storyboard != null)
            {
                Destroy(_storyboard);
            }

            var duration = TimeSpan.FromSeconds(0.5);

            _storyboard = gameObject.AddComponent<Storyboard>();

            // Scales from 1 to 1.3 over 0.5 s with a back ease-in, so the scale first dips
            // slightly below 1 before rising.
            var growAnimation = new DoubleAnimation
                                    {
                                        From = 1,
                                        To = 1.3f,
                                        Duration = duration,
                                        EasingFunction =
                                            new BackEase{EasingMode = EasingMode.EaseIn}
                                    };

            // The ticked double is applied equally to x and y through Vector2.one.
            growAnimation.Tick += scale => targetTransform.localScale = Vector2.one * (float) scale;

            // Returns the scale from 1.3 to 1 over the same duration; unlike the grow animation,
            // it sets no easing function.
            var shakeAnimation = new DoubleAnimation
                                     {
                                         From = 1.3f,
                                         To = 1.0f,
                                         BeginTime = -duration,
                                         Duration = duration
                                     };

            shakeAnimation.Tick += scale => targetTransform.localScale = Vector2.one * (float) scale;

            _storyboard.Children.Add(growAnimation);
            _storyboard.Children.Add(shakeAnimation);

            // On completion the duplicate is hidden and the main background re-enabled, which
            // undoes PrepareAnimation, before the optional callback runs.
            _storyboard.Completed += (sender, args) =>
                                     {
                                         _fakeBackgroundTransform.gameObject.SetActive(false);
                                         MainBackground.enabled = true;
                                         if (finishAction != null)
                                         {
                                             finishAction();
                                         }
                                     };

            _storyboard.Begin();
            // The target is shown only after the storyboard has begun.
            targetTransform.gameObject.SetActive(true);
        }
    }
}
