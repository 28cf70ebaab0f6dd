/*
 * Back button: each click calls GoBack with the app's LoadTypeBase, or with LoadTypy when
 * LoadTypyDefault is off. GoBack then closes a pop-up, returns to the previous page, or quits.
 */
using Assets.CyneTec.Unity3D.Application;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    public class UIButtonGoBack : UIButtonNavigationBase
    {
        protected override void Start()
        {
            base.Start();
            
            Click += (sender, args) =>
                    {
						if (LoadTypyDefault)
						{
							EntryPointBase.NavigationController.GoBack(EntryPointBase.Current.LoadTypeBase);
						}
						else
						{
							EntryPointBase.NavigationController.GoBack(LoadTypy);
						}                        
                    };
        }
    }
}
