/*
 * Button that opens the NavigationControl on TargetPanel. Start looks the page up once, and each
 * click calls NavitageTo with the app's LoadTypeBase, or with LoadTypy when LoadTypyDefault is
 * off.
 */
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
	[ExecuteInEditMode]
    public class UIButtonNavigateTo : UIButtonNavigationBase
    {
       public GameObject TargetPanel;

        private NavigationControl _pageBase;

        protected override void Start()
        {	        
            _pageBase = TargetPanel != null ? TargetPanel.GetComponent<NavigationControl>() : null;
            // A null TargetPanel also ends up here with _pageBase null. The error is logged and
            // later clicks do nothing.
            if(_pageBase == null)
            {
                Debug.LogError("Can not find page under this GameObject:" + TargetPanel);
            }
            
			Click += (sender, args) =>
                    {
                        if (_pageBase != null)
                        {
							if (LoadTypyDefault)
							{
								EntryPointBase.NavigationController.NavitageTo(_pageBase, EntryPointBase.Current.LoadTypeBase);
							}
							else
							{
								EntryPointBase.NavigationController.NavitageTo(_pageBase, LoadTypy);
							}                        
                        }
                    };
            base.Start();
        }
    }

}
