using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.ProgressTools;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.ProgressTools
{
    /// <summary>
    /// A star of the progress bar: one sprite switched between the empty and the filled picture;
    /// an animated fill pops the star up and back.
    /// </summary>
    public class ProgressItem : ProgressItemBase
    {
        public UISprite Sprite;
        public string EmptySpriteName, FilledSpriteName;

        public override void SetFill()
        {
            Sprite.spriteName = FilledSpriteName;
        }

        public override void AnimateFill()
        {
            SetFill();
            var grow = new DoubleAnimation { Duration = TimeSpan.FromSeconds(0.15), From = 1, To = 1.3f, AutoReverse = true };
            grow.Tick += value => transform.localScale = Vector3.one * (float)value;
            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(grow);
            storyboard.Begin();
        }

        public override void SetEmpty()
        {
            Sprite.spriteName = EmptySpriteName;
        }

        public override int GetWidth()
        {
            return Sprite.width;
        }

        public override int GetHeight()
        {
            return Sprite.height;
        }
    }
}
