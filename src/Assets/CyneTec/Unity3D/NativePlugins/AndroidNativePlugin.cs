/*
 * Implements INativePlugin on Android by calling Java methods on the Unity player's current
 * activity. The constructor fetches that activity once and builds a table from build name to the
 * activity method that opens an app page in the matching store. ShowAppForCurrentStore uses that
 * table for rating, showing another app and buying the full version. Most members do nothing, or
 * return 0, false or null, when no activity was obtained.
 */
using UnityEngine;
using Assets.CyneTec.Unity3D.MoreGames;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using System.Linq;

namespace Assets.CyneTec.Unity3D.NativePlugins
{
    public class AndroidNativePlugin : INativePlugin
    {
        private readonly AndroidJavaObject _currentActivity;
        /// <summary>
        /// Keys are build names as in EntryPointBase.Current.BuildName; values are Java method
        /// names that take an app id. The full and free builds of one store share a method.
        /// </summary>
        private readonly Dictionary<string, string> _buildStoreMap;

        public AndroidNativePlugin()
        {
            _buildStoreMap = new Dictionary<string, string>();
            _buildStoreMap.Add("googlePlayFull", "openAppInGooglePlay");
            _buildStoreMap.Add("googlePlayFree", "openAppInGooglePlay");
            _buildStoreMap.Add("nookFull", "openAppInNookStore");
            _buildStoreMap.Add("nookFree", "openAppInNookStore");
            _buildStoreMap.Add("amazonFull", "openAppInAmazonStore");
            _buildStoreMap.Add("amazonFree", "openAppInAmazonStore");
            _buildStoreMap.Add("amazonUnderground", "openAppInAmazonStore");
            _buildStoreMap.Add("samsungFull", "openAppInSamsungStore");
            _buildStoreMap.Add("fuhuFull", "openAppInFuhuStore");
            _buildStoreMap.Add("fuhuFree", "openAppInFuhuStore");

            // Only the class handle is disposed here; the activity object stays in the field for
            // all later calls.
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                _currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        public void Vibrate(long milliseconds)
        {
            if (_currentActivity != null)
            {
                _currentActivity.Call("vibrate", milliseconds);
            }
        }

        /// <summary>
        /// Opens the running app's own store page, using its id for the running build.
        /// </summary>
        public void RateThisApp()
        {
            if (_currentActivity != null)
            {
                var appId = AppData.GetId();
                ShowAppForCurrentStore(appId);
            }
        }

        public void RunOtherApp(string appId)
        {
            if (_currentActivity != null)
            {
                _currentActivity.Call("startAnotherAppAndFinishCurrent", appId);
            }
        }

        public void ShowOtherApp(string appId)
        {
            if (_currentActivity != null)
            {
                ShowAppForCurrentStore(appId);
            }
        }

        public void ShowPublisherApps()
        {
            ShowPublisherApps("Fenvilor Educational Games for Kids");
        }

        /// <summary>
        /// For the amazonFull and amazonFree builds the URL carries the running app's id; every
        /// other build searches by publisher name. The URL is opened with Application.OpenURL
        /// rather than through the activity, so this works even without one.
        /// </summary>
        public void ShowPublisherApps(string publisherName)
        {
            var buildName = EntryPointBase.Current.BuildName;
            string url;
            if ((buildName == "amazonFull") || (buildName == "amazonFree"))
            {
                var appId = AppData.GetId();
                url = string.Format("amzn://apps/android?p={0}&showAll=1", appId);
            }
            else
            {
                url = string.Format("market://search?q=pub:{0}", publisherName);
            }
            Debug.Log("Showing MoreGames. URL=" + url);
            UnityEngine.Application.OpenURL(url);
        }

        public uint CountInstalledApps(IEnumerable<string> appIds)
        {
            if (_currentActivity != null)
            {
                // The Java method returns an int, which is cast to uint here.
                var count = (uint) _currentActivity.Call<int>("getNumberOfInstalledApps", appIds.ToArray());
                return count;
            }
            return 0;
        }

        public bool IsAppInstalled(string appId)
        {
            if (_currentActivity != null)
            {
                var isInstalled = _currentActivity.Call<bool>("isInstalled", appId);
                return isInstalled;
            }
            return false;
        }

        public string Country()
        {
            if (_currentActivity != null)
            {
                return _currentActivity.Call<string>("getCountry");
            }
            return null;
        }

        public string Language()
        {
            if (_currentActivity != null)
            {
                return _currentActivity.Call<string>("getLanguage");
            }
            return null;
        }

        public void CheckSubscriptionStatus()
        {
            if (_currentActivity != null)
            {
                _currentActivity.Call("checkSubscriptionStatus");
            }
        }

        public bool IsActivatedByPromoCode()
        {
            if (_currentActivity != null)
            {
                return _currentActivity.Call<bool>("isActivatedByPromoCode");
            }
            return false;
        }

        public void ShowPromoCodeActivationDialog()
        {
            if (_currentActivity != null)
            {
                _currentActivity.Call("showPromoCodeActivationDialog");
            }
        }

        /// <summary>
        /// Resolves the running app's full-build id through the build relation and shows it in the
        /// running build's store; the activity check happens inside ShowOtherApp.
        /// </summary>
        public void BuyFullVersion()
        {
            var appId = AppData.GetFullVersionId();
            ShowOtherApp(appId);
        }

        /// <summary>
        /// Returns the free megabytes under persistentDataPath, truncated. Below API level 18 only
        /// the int getters exist, so the older calls are used there. Example: 25600 blocks of 4096
        /// bytes is 104857600 bytes, which divided by 1048576 gives 100.
        /// </summary>
        public int FreeSpace()
        {
            using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                var sdkVersion = version.GetStatic<int>("SDK_INT");
                using (var stat = new AndroidJavaObject("android.os.StatFs", UnityEngine.Application.persistentDataPath))
                {
                    long availableBlocks, blockSize;
                    if (sdkVersion < 18)
                    {
                        availableBlocks = stat.Call<int>("getAvailableBlocks");
                        blockSize = stat.Call<int>("getBlockSize");
                    }
                    else
                    {
                        availableBlocks = stat.Call<long>("getAvailableBlocksLong");
                        blockSize = stat.Call<long>("getBlockSizeLong");
                    }

                    long freeSpace = availableBlocks*blockSize;
                    float freeSpaceMbytes = freeSpace/1048576.0f;
                    return (int) freeSpaceMbytes;
                }
            }
        }

        /// <summary>
        /// An empty storeName means the running build. A build name missing from the map makes the
        /// dictionary indexer throw KeyNotFoundException. Callers such as RateThisApp and
        /// ShowOtherApp check the activity before calling.
        /// </summary>
        public void ShowAppForCurrentStore(string appId, string storeName = "")
        {
            storeName = string.IsNullOrEmpty(storeName) ? EntryPointBase.Current.BuildName : storeName;
            var methodName = _buildStoreMap[storeName];
            _currentActivity.Call(methodName, appId);
        }
    }
}
