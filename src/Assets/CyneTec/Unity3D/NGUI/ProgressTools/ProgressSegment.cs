using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.ProgressTools;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.ProgressTools
{
    /// <summary>
    /// A segment of the progress bar: a filled sprite over an empty one, as wide as the filled
    /// part and held at the left end.
    /// </summary>
    public class ProgressSegment : ProgressSegmentBase
    {
        public UISprite Empty, Fill;

        private float _amount;

        public override void SetEmpty()
        {
            SetAmount(0);
        }

        /// <summary>
        /// Progress is in stars: this segment shows the part between its stars. Only the segment
        /// that holds the end of the progress calls back, once its fill is drawn, so the stars
        /// behind it light up after it.
        /// </summary>
        public override void FillProgress(float progress, Action callback, bool animate = true)
        {
            var target = Mathf.Max(0, Mathf.Min(1, progress - CountMarketStarsBefore));
            var leading = progress > CountMarketStarsBefore && progress <= CountMarketStarsBefore + 1;
            if (!animate || target == _amount)
            {
                SetAmount(target);
                if (leading)
                    callback();
                return;
            }

            var fill = new DoubleAnimation { Duration = TimeSpan.FromSeconds(0.4), From = _amount, To = target };
            fill.Tick += value => SetAmount((float)value);
            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(fill);
            if (leading)
                storyboard.Completed += (sender, args) => callback();
            storyboard.Begin();
        }

        public override void SetWidth(int width)
        {
            Empty.width = width;
            SetAmount(_amount);
        }

        private void SetAmount(float amount)
        {
            _amount = amount;
            Fill.width = (int)(Empty.width * amount);
            Fill.transform.localPosition = new Vector3((Fill.width - Empty.width) / 2.0f, 0, 0);
        }
    }
}
