/*
 * Settings bar control holding a sprite and button; bars attach their Done handlers to its button.
 */
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Settings;
using NGUI.Scripts.UI;

namespace math.Scripts.Pages.Settings
{

	internal class DoneButton : SettingsControlBase<object> 
	{
		public UISprite             Sprite;
		public UIButtonSimple       UIButtonSimple;
	}
}
