using Assets.CyneTec.Unity3D.Loading;
using NGUI.Scripts.UI;

namespace Assets.CyneTec.Unity3D.NGUI.Loading
{
    /// <summary>
    /// The NGUI loading page: its panel is drawn above every other panel.
    /// </summary>
    public class LoadingPageSplashScreen : LoadingPageSplashScreenBase
    {
        public override void Init()
        {
            base.Init();
            var panel = GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.depth = UIPanel.nextUnusedDepth;
            }
        }
    }
}
