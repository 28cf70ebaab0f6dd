using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Settings;
using math.Scripts.Localizer;
using NGUI.Scripts.UI;

namespace math.Scripts.Pages.Settings
{
    /// <summary>
    /// Header row of a settings panel; clicking it closes the panel.
    /// </summary>
    class TitleButton : SettingsControlBase<object>
    {
        public UILabel Label;
        public UIButtonSimple UIButtonSimple;
        public SettingsLocalizer Localizer;
    }
}
