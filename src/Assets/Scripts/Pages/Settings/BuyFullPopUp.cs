/*
 * Full-screen purchase popup. On wake it wires the buy button and stretches the background sprite
 * to the screen size. Pressing buy starts the full-version purchase, navigates back and destroys
 * the popup object.
 */
using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.FullVersionHelper;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.Scripts.Pages.Settings
{
    public class BuyFullPopUp : MonoBehaviour
    {
        public UIButtonLockable ButtonBuyFull;
        public UISprite BackgroundPage;

        private void Awake()
        {
            ButtonBuyFull.Click += BuyFullVersion;
            BackgroundPage.width = Screen.width;
            BackgroundPage.height = Screen.height;
        }

        private void BuyFullVersion(object sender, EventArgs eventArgs)
        {
            ApplicationBase.FullVersionHelper.Buy(false, FullVersionHelperBase.PageForAioPopup.CurrentPage);
            ApplicationBase.NavigationController.GoBack();
            Destroy(gameObject);
        }
    }
}
