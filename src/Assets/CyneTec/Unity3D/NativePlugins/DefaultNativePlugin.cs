/*
 * Implements INativePlugin with no platform behavior. Actions do nothing, Country and Language
 * return "US" and "en", and install queries return 0 or false. The promo-code members and
 * FreeSpace throw NotImplementedException, so callers must not reach them through this
 * implementation.
 */
using Assets.CyneTec.Unity3D.MoreGames;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.NativePlugins
{
    public class DefaultNativePlugin : INativePlugin
    {
        public void Vibrate(long milliseconds)
        {
        }

        public void RunOtherApp(string appId)
        {
        }

        public void RateThisApp()
        {
        }

        public void ShowOtherApp(string appId)
        {
        }

        /// <summary>
        /// Forwards a fixed publisher name to the overload, which ignores it.
        /// </summary>
        public void ShowPublisherApps()
        {
            ShowPublisherApps("Fenvilor");
        }

        public void ShowPublisherApps(string publisherName)
        {
        }

        public string Country()
        {
            return "US";
        }

        public string Language()
        {
            return "en";
        }

        public void CheckSubscriptionStatus()
        {
        }

        public bool IsActivatedByPromoCode()
        {
            throw new System.NotImplementedException();
        }

        public void ShowPromoCodeActivationDialog()
        {
            throw new System.NotImplementedException();
        }

        public void BuyFullVersion()
        {
        }
        
        public int FreeSpace()
        {
            throw new System.NotImplementedException();
        }
        
        public uint CountInstalledApps(IEnumerable<string> appIds)
        {
            return 0;
        }
        
        public bool IsAppInstalled(string appId)
        {
            return false;
        }
    }
}
