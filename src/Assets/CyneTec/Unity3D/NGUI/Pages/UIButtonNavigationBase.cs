using Assets.CyneTec.Unity3D.Application;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages
{
    public class UIButtonNavigationBase : UIButtonLockable
    {
		[HideInInspector]
		public ApplicationBase.LoadPage LoadTypy;
		/// <summary>
		/// When true, the application's LoadTypeBase is used and LoadTypy is ignored.
		/// </summary>
		public bool LoadTypyDefault = true;
    }
}
