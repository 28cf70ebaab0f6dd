/*
 * Home button: each click calls GoToStartPage with the app's LoadTypeBase, or with LoadTypy when
 * LoadTypyDefault is off, which cuts the page stack back to the start page.
 */
using Assets.CyneTec.Unity3D.Application;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    public class UIButtonGoHome : UIButtonNavigationBase
    {
        protected override void Start()
        {
            base.Start();

            Click += (sender, args) =>
            {
				if (LoadTypyDefault)
				{
					EntryPointBase.NavigationController.GoToStartPage(
						EntryPointBase.Current.LoadTypeBase);
				}
				else
				{
					EntryPointBase.NavigationController.GoToStartPage(
						LoadTypy);					
				}
            };
        }
    }
}
