/*
 * Reacts to a tap on a flower by speaking its number and briefly fading the sprite to half alpha
 * and back; taps during the fade are ignored.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.FindSolution
{
    public class FlowerController : MonoBehaviour
    {
        public UISprite FlowerSprite;

        private Storyboard _storyboard;

        private bool _isAnimating;

        /// <summary>
        /// The number spoken on tap. Only 1 to 20 play a sound, but every tap outside a fade still
        /// animates.
        /// </summary>
        [HideInInspector] public int Index;

        private readonly TimeSpan _flowerAnimationTime = TimeSpan.FromMilliseconds(350);

        private const int EnSoundsCount = 20;

        private void OnClick()
        {
            if (!_isAnimating)
            {
                if (Index >= 1 && Index <= EnSoundsCount)
                {
                    Application.AppMediaPlayer.PlayLocalizedSound(MediaPlayer.NumbersPrefix + Index,0);
                }
                
                if (_storyboard != null)
                    Destroy(_storyboard);

                _storyboard = gameObject.AddComponent<Storyboard>();

                // Fades from the current alpha to half of it, for example 1 to 0.5, and
                // auto-reverses back.
                var from = FlowerSprite.alpha;
                var to = from / 2;

                var doubleAnimation = new DoubleAnimation
                {
                    RepeatForever = false,
                    AutoReverse = true,
                    Duration = _flowerAnimationTime,
                    From = from,
                    To = to
                };
                doubleAnimation.Tick += y =>
                {
                    FlowerSprite.alpha = (float)y;
                };
                _storyboard.Children.Add(doubleAnimation);
                // Set before Begin and cleared on Completed, so the whole fade blocks new taps and
                // sounds.
                _isAnimating = true;
                _storyboard.Completed += (sender, args) =>
                {
                    _isAnimating = false;
                };

                _storyboard.Begin();
            }
        }
    }
}
