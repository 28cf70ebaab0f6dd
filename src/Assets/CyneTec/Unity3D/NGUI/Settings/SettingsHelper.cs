using Assets.CyneTec.Unity3D.NGUI.Layout;
using Assets.CyneTec.Unity3D.Settings;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Settings
{
    /// <summary>
    /// NGUI settings panel: Background is the panel's widget, and SettingsList carries the UIList
    /// that stacks the added controls.
    /// </summary>
    public class SettingsHelper : SettingsHelperBase
    {
        public UIWidget Background;

        /// <summary>
        /// Draws the new control's widgets above the background, keeping their order inside the
        /// control, and asks the list to lay the controls out again.
        /// </summary>
        protected override void InitComponent<T>(GameObject control)
        {
            control.transform.localScale = Vector3.one;
            foreach (var widget in control.GetComponentsInChildren<UIWidget>(true))
            {
                widget.depth += Background.depth + 1;
            }

            SettingsList.GetComponent<UIList>().Reposition = true;
        }
    }
}
