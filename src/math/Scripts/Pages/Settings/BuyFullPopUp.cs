/*
 * Full-screen purchase pop-up: its button starts the full-version purchase, then navigates back
 * and destroys the pop-up. The background is sized to the screen once, in Awake.
 */
using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.FullVersionHelper;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.Settings
{
    public class BuyFullPopUp : MonoBehaviour
    {
        public UIButtonLockable ButtonBuyFull;
		public UISprite         BackgroundPage;

        private void Awake ()
        {
            ButtonBuyFull.Click += BuyFullVersion;
            BackgroundPage.width = Screen.width;
            BackgroundPage.height = Screen.height;
        }

        private void BuyFullVersion(object sender, EventArgs eventArgs)
        {
            EntryPointBase.FullVersionHelper.Buy(false, FullVersionHelperComponentBase.PageForModularioPopup.CurrentPage);
            EntryPointBase.NavigationController.GoBack();
            // Destroys the pop-up object itself, so each instance can be used for only one
            // purchase.
            Destroy(gameObject);
        }
    }
}
