using Assets.CyneTec.Unity3D.Application;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages
{
	[ExecuteInEditMode]
    public class UIButtonNavigateTo : UIButtonNavigationBase
    {
       /// <summary>
       /// Must hold a PageBase; otherwise clicks do nothing and an error is logged once at start.
       /// </summary>
       public GameObject TargetPanel;

        private PageBase _pageBase;

        protected override void Start()
        {	        
            _pageBase = TargetPanel.GetComponent<PageBase>();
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
								ApplicationBase.NavigationController.NavitageTo(_pageBase, ApplicationBase.Current.LoadTypeBase);
							}
							else
							{
								ApplicationBase.NavigationController.NavitageTo(_pageBase, LoadTypy);
							}                        
                        }
                    };
            // The Click handler is attached before base.Start runs.
            base.Start();
        }
    }

}
