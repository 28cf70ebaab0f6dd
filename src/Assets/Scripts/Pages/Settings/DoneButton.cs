/*
 * Valueless settings control that only exposes a sprite and a button, which settings bars
 * subscribe to for their done action.
 */
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Settings;

namespace Assets.Scripts.Pages.Settings
{
    internal class DoneButton : SettingsControlBase<object>
    {
        public UISprite Sprite;
        public UIButtonSimple UIButtonSimple;
    }
}
