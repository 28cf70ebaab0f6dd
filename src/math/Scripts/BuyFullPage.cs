/*
 * Hooks its buy button in Awake to a purchase request through the shared full-version helper,
 * passing false and the current page for the popup.
 */
using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.FullVersionHelper;
using Assets.CyneTec.Unity3D.NGUI.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Popup;

namespace math.Scripts
{
	public class BuyFullPage : PageBase
	{
		public UIButtonLockable BuyFullButton;

	    protected override void Awake()
        {
            base.Awake();

            // Subscribed after base.Awake; each Awake call adds one more handler.
            BuyFullButton.Click += BuyFullVersion;
        }

		private void BuyFullVersion(object sender, EventArgs args)
		{
			EntryPointBase.FullVersionHelper.Buy(false, FullVersionHelperComponentBase.PageForModularioPopup.CurrentPage);
        }
	}
}
