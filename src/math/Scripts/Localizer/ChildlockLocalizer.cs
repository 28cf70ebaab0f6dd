/*
 * On Start, sets the label sprite's name to the running Application's ChildlockLanguage value,
 * "Default" unless changed.
 */
using NGUI.Scripts.UI;
using UnityEngine;
using Assets.CyneTec.Unity3D.Application;

namespace math.Scripts.Localizer
{
	public class ChildlockLocalizer : MonoBehaviour
	{
		public UISprite Text;

	    private void Start()
		{
            var language = ((Application)EntryPointBase.Current).ChildlockLanguage;
			Text.spriteName = language;
		}
	}
}
