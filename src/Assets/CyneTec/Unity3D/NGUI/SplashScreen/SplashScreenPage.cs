/*
 * Hide runs a one-animation storyboard added to the splash's own object: each tick writes the
 * panel's alpha, and completion destroys the whole object, storyboard included.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.SplashScreen;
using NGUI.Scripts.UI;

namespace Assets.CyneTec.Unity3D.NGUI.SplashScreen
{
    /// <summary>
    /// The NGUI splash: its panel fades out over HideMilliseconds, then the splash is destroyed.
    /// </summary>
    public class SplashScreenPage : SplashScreenPageBase
    {
        public int HideMilliseconds = 500;

        protected override void Hide()
        {
            // Without a UIPanel the fade changes nothing, but the splash is still destroyed when
            // the storyboard completes.
            var panel = GetComponent<UIPanel>();
            var fade = new DoubleAnimation { From = 1, To = 0, Duration = TimeSpan.FromMilliseconds(HideMilliseconds) };
            fade.Tick += value =>
            {
                if (panel != null) panel.alpha = (float) value;
            };
            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(fade);
            // Destroying the object also removes the storyboard component added above.
            storyboard.Completed += (sender, args) => Destroy(gameObject);
            storyboard.Begin();
        }
    }
}
