/*
 * Base behaviour for a child-lock balloon that sits on a lockable button, zooms the button and
 * shows a countdown from 3. Show, which Reattach and Restart also call, passes drawing to the
 * subclass, restarts the countdown timer, starts a zoom-in storyboard and lets the subclass build
 * its hide animation. Finish stops the countdown, zooms the button back and starts
 * _timerBeforeHide. This class never assigns that field, so a subclass must create it before
 * Finish runs. OnDestroy puts the button back to the scale recorded in Show, and Kill tears down
 * the latest storyboard and the whole game object.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Timer;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.ChildLock
{
    public abstract class UIChildLockBannerBalloonBase : UIChildLockBannerBase
    {
        protected Storyboard _hideStoryboard;
        protected Storyboard _scalingStoryboard;
        protected DispatcherTimer _timerBeforeHide;

        public Vector2 DefaultLocalScale = new Vector2(0.7f, 0.7f);
        public Vector2 DefaultScreenSize = new Vector2(960, 540);

        public Transform Background;
        public int MillisecondsBeforeHide = 2000;
        public Transform Text;

        protected UIButtonLockableBase _currentButton;
        /// <summary>
        /// Scale the button had before the banner first zoomed it. OnDestroy restores it because
        /// AnimateScaling writes absolute scale values.
        /// </summary>
        protected Vector3 _initScaleOfButton;

        #region Countdown.

        private DispatcherTimer _countdownTimer;

        protected abstract void Init();
        protected abstract void DrawBanner(UIButtonLockableBase button);
        protected abstract void SetSeconds(uint seconds);
        protected abstract void SetSuffix(uint seconds);

        protected abstract void MakeRightBottom();

        protected abstract void MakeLeftBottom();

        protected abstract void MakeLeftTop();

        protected abstract void MakeRightTop();

        protected abstract void CreateHideAnimation();

        protected void Awake()
        {
            // Subclass setup runs from Unity's Awake callback.
            Init();
        }

        public void OnDestroy()
        {
            if (_currentButton != null)
            {
                _currentButton.transform.localScale = _initScaleOfButton;
            }
        }

        /// <summary>
        /// Reattach and Restart also come here, so each call replaces the countdown timer and adds
        /// a fresh scaling storyboard. A button's scale is recorded when the banner first comes to
        /// it, before any zoom.
        /// </summary>
        public override void Show(UIButtonLockableBase button)
        {
            if (_currentButton != button)
                _initScaleOfButton = button.transform.localScale;
            _currentButton = button;
            DrawBanner(button);
            StartCountdownSeconds();
            AnimateScaling(button.gameObject.transform, true);
            CreateHideAnimation();
        }

        public override void Reattach(UIButtonLockableBase button)
        {
            Show(button);
        }

        public override void Restart(UIButtonLockableBase button)
        {
            Show(button);
        }

        public override void Finish()
        {
            StopCountdownSeconds();
            AnimateScaling(_currentButton.transform, false);
            _timerBeforeHide.Begin();
        }

        private void StartCountdownSeconds()
        {
            // A countdown still running is stopped first. The display starts at 3 before the
            // first tick.
            if (_countdownTimer != null)
                StopCountdownSeconds();
            SetSeconds(3);
            SetSuffix(3);

            // Timeline with the looped 700 ms interval: the display shows 3 at start, 2 after 700
            // ms and 1 after 1400 ms, when the timer stops itself. The display never reaches 0.
            uint ticksCount = 3;

            // A new DispatcherTimer component is added on each start. Any running one has already
            // been stopped and destroyed above.
            _countdownTimer = gameObject.AddComponent<DispatcherTimer>(); 
            _countdownTimer.Interval = TimeSpan.FromMilliseconds(700);
            _countdownTimer.IsLooped = true;
            _countdownTimer.Tick += delegate
                {
                ticksCount--;
                SetSeconds(ticksCount);
                SetSuffix(ticksCount);

                if (ticksCount == 1)
                {
                    _countdownTimer.Stop();
                }
            };
            _countdownTimer.Begin();
        }

        private void StopCountdownSeconds()
        {
            _countdownTimer.Stop();
            Destroy(_countdownTimer);

            // Stopping resets the display to 3, ready for the next Show.
            SetSeconds(3);
            SetSuffix(3);
        }

        #endregion

        /// <summary>
        /// Each call adds a new Storyboard component and keeps only the latest in
        /// _scalingStoryboard. Zoom-in goes from 1 to 1.15 and zoom-out from 1.15 to 1 over 0.1 s,
        /// writing the value to all three axes. A button whose own scale was 0.8 therefore ends at
        /// 1.15 after Show and at 1 after Finish, not 0.8. Only OnDestroy restores the recorded
        /// scale.
        /// </summary>
        protected void AnimateScaling(Transform ownerButton, bool zoomIn)
        {
            var scalingAnimation = new DoubleAnimation
                {
                    From = zoomIn ? 1f : 1.15f,
                    To = zoomIn ? 1.15f : 1f,
                    Duration = TimeSpan.FromSeconds(0.1)
                };

            scalingAnimation.Tick += delegate(object value)
                {
                    ownerButton.localScale = new Vector3((float) value, (float) value, (float) value);
                };

            _scalingStoryboard = gameObject.AddComponent<Storyboard>();
            _scalingStoryboard.Children.Add(scalingAnimation);
            _scalingStoryboard.Begin();
        }

        protected void Kill()
        {
            // The Unity bool conversion skips Stop when there is no storyboard or it has been
            // destroyed.
            if (_scalingStoryboard)
            {
                _scalingStoryboard.Stop();
            }
            Destroy(_scalingStoryboard);
            Destroy(gameObject);
        }
    }
}
