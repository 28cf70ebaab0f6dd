/*
 * Drives one numbered balloon. SetBallon fills its label and sprite, scales it to the screen and
 * stores a click callback. Loop, MoveDown and MoveUp all animate only its local y through
 * PlayBalloonAnimation. Each new animation replaces the previous Storyboard component, so the
 * latest call wins. A click disables the collider and passes the balloon and its parsed label
 * number to the stored callback.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;
using EasingFunction = Assets.CyneTec.Unity3D.Animations.EasingFunction;

namespace math.Scripts.Pages.FindMax
{
    public class Balloon : MonoBehaviour
    {
        public UILabel Label;
        public UISprite Sprite;
        public BoxCollider BoxCollider;

        private Action<Balloon, int> _clickCallback;
        private Storyboard _balloonAnimationStoryboard;

        private const float LocalScaleCoef = 1.3f;
        private const string BalloonSpriteName = "balloon_";
        
        /// <summary>
        /// Picks whichever screen ratio to a 1366x765 reference is larger: at 1920x1080 both are
        /// about 1.41, and at 1366x765 the result is 1.
        /// </summary>
        private readonly float _scaleCoef = Mathf.Max((float)Screen.height / 765, (float)Screen.width / 1366);
        private readonly TimeSpan _loopDuration = TimeSpan.FromMilliseconds(4000);
        private readonly TimeSpan _moveUpDuration = TimeSpan.FromMilliseconds(800);
        /// <summary>
        /// Negative so that Random.Range(-800, 0) in PlayBalloonAnimation picks an integer start
        /// offset from -800 to -1 ms when waitForBegin is set.
        /// </summary>
        private readonly TimeSpan _waitDuration = TimeSpan.FromMilliseconds(-800);

        /// <summary>
        /// Parses the label that SetBallon fills with an integer; int.Parse throws if the text is
        /// anything else.
        /// </summary>
        private int GetNumber
        {
            get { return int.Parse(Label.text); }
        }

        /// <summary>
        /// Re-enables the collider that OnClick disabled, so a reused balloon can be tapped again.
        /// The sprite scale is _scaleCoef times 1.3, for example 1.3 on a 1366x765 screen.
        /// </summary>
        public void SetBallon(int number, int spriteNum, Action<Balloon, int> callback)
        {
            BoxCollider.enabled = true;
            Label.text = number.ToString();
            Sprite.spriteName = BalloonSpriteName + spriteNum;
            var localScaleCoef = _scaleCoef * LocalScaleCoef;
            Sprite.transform.localScale = new Vector2(localScaleCoef, localScaleCoef);
            _clickCallback = callback;
        }

        /// <summary>
        /// Bobs between the two heights with auto-reverse over 4 s and repeats forever, with no
        /// completion callback.
        /// </summary>
        public void Loop(float from, float to)
        {
            PlayBalloonAnimation(transform, from, to, _loopDuration, null, false, true, true);
        }

        public void MoveDown(float from, float to, TimeSpan durationTime, bool waitForBegin = false, Action callback = null)
        {
            PlayBalloonAnimation(transform, from, to, durationTime, callback, waitForBegin);
        }

        /// <summary>
        /// Rises from the current height in 800 ms, so the move starts wherever a previous
        /// animation left the balloon.
        /// </summary>
        public void MoveUp(float to, Action callback = null)
        {
            PlayBalloonAnimation(transform, transform.localPosition.y, to, _moveUpDuration, callback);
        }

        private void PlayBalloonAnimation(Transform tr, float from, float to, TimeSpan durationTime, Action callback = null, bool waitForBegin = false, bool repeat = false, bool autoReverse = false)
        {
            // Only one Storyboard drives the position at a time; otherwise two animations would
            // both write localPosition.y.
            if (_balloonAnimationStoryboard != null)
                Destroy(_balloonAnimationStoryboard);

            _balloonAnimationStoryboard = gameObject.AddComponent<Storyboard>();
            var balloonAnimation = new DoubleAnimation
            {
                RepeatForever = repeat,
                AutoReverse = autoReverse,
                Duration = durationTime,
                From = from,
                To = to,
                BeginTime = TimeSpan.FromMilliseconds(waitForBegin ? UnityEngine.Random.Range(_waitDuration.Milliseconds, 0) : 0),
                EasingFunction = new PowerEase{EasingMode = EasingFunction.EasingMode.EaseInOut, Power = 2}
            };
            // Keeps x and writes only y, so the horizontal place set by the page is untouched.
            balloonAnimation.Tick += value =>
            {
                tr.localPosition = new Vector2(tr.localPosition.x, (float) value);

            };
            _balloonAnimationStoryboard.Children.Add(balloonAnimation);
            _balloonAnimationStoryboard.Completed += (sender, args) =>
            {
                _balloonAnimationStoryboard.Stop();
                if (callback != null)
                    callback();
            };
            _balloonAnimationStoryboard.Begin();
        }

        /// <summary>
        /// NGUI sends OnClick when the collider is clicked. Disabling the collider first blocks
        /// repeat taps until SetBallon or the callback turns it back on.
        /// </summary>
        private void OnClick()
        {
            BoxCollider.enabled = false;
            if(_clickCallback != null)
                _clickCallback(this, GetNumber);
        }
    }
}
