/*
 * Pulses a reward theme item: a copy of the main background is scaled from 1 to 1.3 and back by
 * two half-second animations, then hidden while the main background is shown again.
 * PrepareAnimation must run before AnimateCompleteAction, because it sets the transform that is
 * scaled and later hidden. Each run destroys the previous storyboard component and adds a new one
 * to the same game object.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.Rewards
{
    public class RewardThemeItemController : MonoBehaviour
    {
        public UIButtonSimple ButtonSimple;
        public GameObject LockedObject;
        public UITexture MainBackground;
        public UITexture FakeBackground;
        private Transform _fakeBackgroundTransform;

        private Storyboard _storyboard;


        /// <summary>
        /// The main texture is turned off so that only the copy shows while it grows; it comes back
        /// only when the storyboard completes.
        /// </summary>
        public void PrepareAnimation()
        {
            FakeBackground.mainTexture = MainBackground.mainTexture;
            FakeBackground.gameObject.SetActive(true);

            MainBackground.enabled = false;
            _fakeBackgroundTransform = FakeBackground.transform;
        }
        
        public void AnimateCompleteAction(Action finishAction)
        {
            AnimateObject(_fakeBackgroundTransform, finishAction);
        }

        private void AnimateObject(Transform targetTransform, Action finishAction = null)
        {
            if (_storyboard != null)
                Destroy(_storyboard);

            TimeSpan duration = TimeSpan.FromSeconds(0.5f);

            _storyboard = gameObject.AddComponent<Storyboard>();
            DoubleAnimation growAnimation = new DoubleAnimation
                                            {
                                                From = 1f,
                                                To = 1.3f,
                                                Duration = duration,
                                                EasingFunction = new BackEase {EasingMode = EasingMode.EaseIn}
                                            };
            growAnimation.Tick += scale =>
                                  {
                                      // Assigning a Vector2 sets z to zero, so a tick of 1.3 gives
                                      // a local scale of (1.3, 1.3, 0).
                                      targetTransform.localScale = Vector2.one * (float) scale;
                                  };

            DoubleAnimation shrinkAnimation = new DoubleAnimation
                                             {
                                                 From = 1.3f,
                                                 To = 1f,
                                                 BeginTime = -duration,
                                                 Duration = duration
                                             };
            shrinkAnimation.Tick += scale =>
                                   {
                                       targetTransform.localScale = Vector2.one * (float) scale;
                                   };

            _storyboard.Children.Add(growAnimation);
            _storyboard.Children.Add(shrinkAnimation);
            // The handler hides the fake background through the field set by PrepareAnimation, not
            // through targetTransform, then restores the main background before calling the
            // optional callback.
            _storyboard.Completed += (sender, args) =>
                                        {
                                            _fakeBackgroundTransform.gameObject.SetActive(false);

                                            MainBackground.enabled = true;

                                            if (finishAction != null)
                                                finishAction();
                                        };
            _storyboard.Begin();
            // Makes sure the scaled object is visible while the animations run, since the
            // completion handler deactivates it.
            targetTransform.gameObject.SetActive(true);
        }

    }
}
