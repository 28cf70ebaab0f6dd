using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.FindSolution
{
    /// <summary>
    /// Shows the task's formula, for example "3 + 4 = ?", on one label in the upper part of the
    /// screen.
    /// </summary>
    public class FormulaSet : MonoBehaviour
    {
        public enum FormulaPosition
        {
            High,
            Highest
        }

        /// <summary>
        /// Heights above the screen centre, in screen heights.
        /// </summary>
        private const float HighCoef = 0.25f;
        private const float HighestCoef = 0.38f;

        private readonly TimeSpan _slideTime = TimeSpan.FromMilliseconds(500);

        public UILabel Label;

        private Storyboard _storyboard;

        /// <summary>
        /// Shows the parts separated by spaces and asks for the result.
        /// </summary>
        public void UpdateFormula(List<string> parts, FormulaPosition position)
        {
            Label.text = string.Join(" ", parts) + " = ?";
            FormulaResetPosition(position);
        }

        public void SetFormulaColor(Color color)
        {
            Label.color = color;
        }

        /// <summary>
        /// Puts the formula at its height; animated, it slides down from the top of the screen.
        /// </summary>
        public void FormulaResetPosition(FormulaPosition position, bool animate = false)
        {
            var y = Screen.height * (position == FormulaPosition.Highest ? HighestCoef : HighCoef);
            if (_storyboard != null)
                Destroy(_storyboard);

            if (!animate)
            {
                transform.localPosition = new Vector2(0, y);
                return;
            }

            _storyboard = gameObject.AddComponent<Storyboard>();
            var slide = new DoubleAnimation
            {
                Duration = _slideTime,
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut },
                From = Screen.height / 2f,
                To = y
            };
            slide.Tick += value =>
            {
                transform.localPosition = new Vector2(0, (float)value);
            };
            _storyboard.Children.Add(slide);
            _storyboard.Begin();
        }
    }
}
