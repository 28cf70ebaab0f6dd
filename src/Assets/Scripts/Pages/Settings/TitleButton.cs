using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Settings;
using Assets.Scripts.Localizer;

namespace Assets.Scripts.Pages.Settings
{
    /// <summary>
    /// Класс, отвечающий за отображение заголовка настроек
    /// </summary>
    class TitleButton : SettingsControlBase<object>
    {
        public UILabel Label;
        public UIButtonSimple UIButtonSimple;
        public SettingsLocalizer Localizer;
    }
}
