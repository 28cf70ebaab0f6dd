/*
 * Holds references to a settings label widget and its localizer.
 */
using math.Scripts.Localizer;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.Settings
{
    public class SettingsLabel : MonoBehaviour
    {
        public UILabel Label;
        public SettingsLocalizer Localizer;
    }
}
