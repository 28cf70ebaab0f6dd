using Assets.Scripts.Localizer;
using UnityEngine;

namespace Assets.Scripts.Pages.Settings
{
    /// <summary>
    /// Класс для отображения заголовка настроек
    /// </summary>
    public class SettingsLabel : MonoBehaviour
    {
        public UILabel Label;
        public SettingsLocalizer Localizer;
    }
}
