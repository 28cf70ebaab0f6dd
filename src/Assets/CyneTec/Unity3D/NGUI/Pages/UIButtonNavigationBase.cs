/*
 * Per-button load type: LoadTypy is used only when LoadTypyDefault is turned off.
 */
using Assets.CyneTec.Unity3D.Application;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    public class UIButtonNavigationBase : UIButtonLockable
    {
		[HideInInspector]
		public EntryPointBase.LoadPage LoadTypy;
		public bool LoadTypyDefault = true;
    }
}
