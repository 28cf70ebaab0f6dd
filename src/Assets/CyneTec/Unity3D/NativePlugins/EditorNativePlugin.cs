/*
 * Implements INativePlugin for running in the editor. Each call writes a log line instead of
 * touching a device and returns fixed values: no installed apps, "US", "en" and 1000 for
 * FreeSpace. The promo-code members throw NotImplementedException, so flows that reach them cannot
 * be exercised here.
 */
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.MoreGames;
using Debug = UnityEngine.Debug;

namespace Assets.CyneTec.Unity3D.NativePlugins
{
    public class EditorNativePlugin : INativePlugin
    {
        public void Vibrate(long milliseconds)
        {
            Debug.Log("EditorNativePlugin.Vibrate(" + milliseconds + ")");
        }

        public void RateThisApp()
        {
            Debug.Log("EditorNativePlugin.RateThisApp");
        }

        public void RunOtherApp(string appId)
        {
            Debug.Log("EditorNativePlugin.RunOtherApp(" + appId + ")");
        }

        public void ShowOtherApp(string appId)
        {
            Debug.Log("EditorNativePlugin.ShowOtherApp(" + appId + ")");
        }

        /// <summary>
        /// Passes a fixed publisher name to the logging overload.
        /// </summary>
        public void ShowPublisherApps()
        {
            ShowPublisherApps("Fenvilor");
        }

        public void ShowPublisherApps(string publisherName)
        {
            Debug.Log("EditorNativePlugin.ShowPublisherApps(" + publisherName + ")");
        }

        /// <summary>
        /// Logs without the ids and always reports that none are installed.
        /// </summary>
        public uint CountInstalledApps(IEnumerable<string> appIds)
        {
            Debug.Log("EditorNativePlugin.GetCountInstalledApps");
            return 0;
        }

        public bool IsAppInstalled(string appId)
        {
            Debug.Log("EditorNativePlugin.IsAppInstalled");
            return false;
        }

        public string Country()
        {
            Debug.Log("EditorNativePlugin.Country");
            return "US";
        }

        public string Language()
        {
            Debug.Log("EditorNativePlugin.Language");
            return "en";
        }

        public void CheckSubscriptionStatus()
        {
            Debug.Log("CheckSubscriptionStatus");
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
            Debug.Log("BuyFullVersion");
        }

        /// <summary>
        /// Returns a fixed value in the same megabyte unit that the Android version returns.
        /// </summary>
        public int FreeSpace()
        {
            Debug.Log("FreeSpace");
            return 1000;
        }
    }
}
