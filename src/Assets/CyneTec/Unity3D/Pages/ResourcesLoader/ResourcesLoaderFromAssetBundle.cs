/*
 * Load and ExtractSprites go through Resources just as the default loader does, and Unload does
 * nothing. A caller-supplied list of asset bundles can be searched by path prefix with the
 * FindAsset methods, where earlier bundles take priority. UnloadAllAssetBundles unloads every
 * bundle, including objects already loaded from them, and empties the list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages.ResourcesLoader
{
    public class ResourcesLoaderFromAssetBundle : ResourcesLoaderBase
    {
        /// <summary>
        /// SetAssetBundles keeps the caller's list object itself, so UnloadAllAssetBundles clears
        /// that same list.
        /// </summary>
        private List<AssetBundle> _assetBundles = new List<AssetBundle>();
        private string _appName;

        public void SetAssetBundles(List<AssetBundle> assetBundles)
        {
            _assetBundles = assetBundles;
        }

        public void SetAppName(string appName)
        {
            _appName = appName;
        }

        public override T Load<T>(string path)
        {
            return Resources.Load<T>(path);
        }

        public override void Unload(UnityEngine.Object asset)
        {
            
        }

        public override List<Sprite> ExtractSprites(string path, Texture2D texture)
        {
            var folderPath = Path.GetDirectoryName(path) + "/" + Path.GetFileNameWithoutExtension(path);
            return Resources.LoadAll<Sprite>(folderPath).ToList();
        }

        protected List<T> FindAssetsByFullPath<T>(string assetName) where T : Object
        {
            // Bundle asset names are lowercase, so matching is done in lowercase. As a prefix
            // match, "Assets/UI/Icon" matches both "assets/ui/icon.png" and "assets/ui/icon2.png".
            var assetNameLower = assetName.ToLower();
            foreach (var bundle in _assetBundles)
            {
                var assetsPath = bundle.GetAllAssetNames().Where(n => n.StartsWith(assetNameLower)); 
                // Takes the first matching name whose load yields at least one asset of type T.
                // Sub-assets are included, such as the sprites inside a texture.
                var result = assetsPath.Select(n => bundle.LoadAssetWithSubAssets<T>(n).ToList()).FirstOrDefault(a => a!=null && a.Count > 0);
                if (result != null && result.Count > 0)
                {
                    return result;
                }
            }
            // Throws only after every bundle has been searched without a match.
            throw new System.ArgumentException("Incorrect asset name:" + assetNameLower);
        }
        
        public T FindAssetByFullPath<T>(string assetName) where T : Object
        {
            var assetNameLower = assetName.ToLower();
            foreach (var bundle in _assetBundles)
            {
                var assetsPath = bundle.GetAllAssetNames().Where(n => n.StartsWith(assetNameLower)); 
                // LoadAsset<T> returns null when the name holds no T, so the scan moves on to the
                // next matching name.
                var result = assetsPath.Select(n => bundle.LoadAsset<T>(n)).FirstOrDefault(a => a != null);
                if (result != null)
                {
                    return result;
                }
            }
            throw new System.ArgumentException("Incorrect asset name:" + assetNameLower);
        }

        public void UnloadAllAssetBundles()
        {
            foreach (var assetBundle in _assetBundles)
            {
                // Passing true also destroys objects already loaded from the bundle.
                assetBundle.Unload(true);
            }
            
            _assetBundles.Clear();
        }

        public bool IsAssetBundleLoaded(string assetBundleName)
        {
            return _assetBundles.Any(a => a.name == assetBundleName);
        }

        public override void SetNavigationController(NavigationControllerBase navigationController)
        {

        }
    }
}
