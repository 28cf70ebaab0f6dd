/*
 * Serves resource loads from asset bundles stored in StreamingAssets. Construction lists the
 * bundle manifests there and passes the loader to a StreamingAssetsHelperBase found in the scene.
 * LoadBundles then opens bundles by file name into two parallel lists that share indices. Load and
 * ExtractSprites search the opened bundles, in the order they were opened, for asset names
 * starting with a lowercased path. UnloadBundle and Unload drop a bundle from both lists at the
 * same index.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;

namespace Assets.CyneTec.Unity3D.Pages.ResourcesLoader
{
    public class ResourcesLoaderStreamingAssets : ResourcesLoaderBase
    {
        private StreamingAssetsHelperBase _helper;
        private List<AssetBundle> _loadedAssetBundles = new List<AssetBundle>();
        /// <summary>
        /// Parallel to _loadedAssetBundles: index i holds the file name that the bundle at index i
        /// was opened from.
        /// </summary>
        private List<string> _loadedAssetBundlesFileNames = new List<string>();
        private List<string> _allAssetBundlesFileNames = new List<string>();

        public ResourcesLoaderStreamingAssets()
        {
            string path = UnityEngine.Application.streamingAssetsPath + "/";
            DirectoryInfo info = new DirectoryInfo(path);
            // Only the top level of the folder is searched; a file named ui.manifest records ui,
            // and the manifest named StreamingAssets is left out.
            FileInfo[] fileInfo = info.GetFiles("*.manifest");

            foreach (FileInfo file in fileInfo)
            {
                string fileName = Path.GetFileNameWithoutExtension(file.Name);
                if (fileName != "StreamingAssets")
                {
                    _allAssetBundlesFileNames.Add(fileName);
                }
            }

            // Without a helper in the scene, SetNavigationController below does nothing.
            _helper = Object.FindObjectOfType<StreamingAssetsHelperBase>();
            if (_helper != null)
            {
                _helper.Init(this);
            }
            else
            {
                Debug.LogWarning("Can't find StreamingAssetsHelper.");
            }
        }

        public override void SetNavigationController(NavigationControllerBase navigationController)
        {
            if (_helper != null)
            {
                _helper.InitNavigationControllerActions(navigationController);
            }
        }

        public void LoadBundles(List<string> loadPaths, bool isLoadAsync)
        {
            for (int i = 0; i < loadPaths.Count; i++)
            {
                // Names already opened are skipped, including a repeat later in the same list,
                // since each name is recorded as soon as it is opened.
                if (_loadedAssetBundlesFileNames.Contains(loadPaths[i]))
                {
                    continue;
                }

                string path = UnityEngine.Application.streamingAssetsPath + "/" + loadPaths[i];

                AssetBundle bundle;
                if (isLoadAsync)
                {
                    bundle = AssetBundle.LoadFromFileAsync(path).assetBundle;
                }
                else
                {
                    bundle = AssetBundle.LoadFromFile(path);
                }

                _loadedAssetBundlesFileNames.Add(loadPaths[i]);
                _loadedAssetBundles.Add(bundle);
            }
        }

        private List<T> FindAssetsByFullPath<T>(string assetName) where T : Object
        {
            // GetAllAssetNames reports lowercase paths, so the query is lowercased to match.
            // Matching is by prefix: assets/resources/ui/icon matches icon.png and also icon2.png.
            // The first name whose sub-assets load as a non-empty list wins; if none does, an
            // empty list is returned.
            string assetNameLower = assetName.ToLower();
            foreach (AssetBundle bundle in _loadedAssetBundles)
            {
                var list = bundle.GetAllAssetNames()
                    .Where(n => n.StartsWith(assetNameLower))
                    .Select(n => bundle.LoadAssetWithSubAssets<T>(n).ToList())
                    .FirstOrDefault(a => a != null && a.Count > 0);
                if (list != null && list.Count > 0)
                {
                    return list;
                }
            }

            return new List<T>();
        }
        
        private T FindAssetByFullPath<T>(string assetName) where T : Object
        {
            string assetNameLower = assetName.ToLower();
            foreach (AssetBundle bundle in _loadedAssetBundles)
            {
                T obj = bundle.GetAllAssetNames()
                    .Where(n => n.StartsWith(assetNameLower))
                    .Select(n => bundle.LoadAsset<T>(n))
                    .FirstOrDefault(a => a != null);
                if (obj != null)
                {
                    return obj;
                }
            }

            // Unlike FindAssetsByFullPath, which returns an empty list, a missing asset here throws.
            throw new System.ArgumentException("Incorrect asset name:" + assetNameLower);
        }

        public override T Load<T>(string path)
        {
            // Resources-style paths are relative to Assets/Resources, so ui/bg becomes the prefix
            // assets/resources/ui/bg and matches an asset stored as assets/resources/ui/bg.png.
            return FindAssetByFullPath<T>("Assets/Resources/" + path);
        }

        public void UnloadBundle(string name, bool isUnloadAllLoadedObjects)
        {
            // Looks the bundle up by its AssetBundle name, then removes the file name at the same
            // index; passing true to Unload also destroys objects already loaded from the bundle.
            int index = _loadedAssetBundles.FindIndex(x => x.name.Equals(name));
            AssetBundle assetBundle = _loadedAssetBundles.Find(x => x.name.Equals(name));
            if (assetBundle != null)
            {
                Debug.Log("Unloading Bundle " + assetBundle.name);
                assetBundle.Unload(isUnloadAllLoadedObjects);
                _loadedAssetBundles.Remove(assetBundle);
                _loadedAssetBundlesFileNames.RemoveAt(index);
            }
        }

        public override void Unload(UnityEngine.Object asset)
        {
            // An entry equals the argument only when a bundle object itself is passed, so for a
            // texture or sprite no bundle is removed and only Resources.UnloadUnusedAssets runs.
            int index = _loadedAssetBundles.FindIndex(x => x.Equals(asset));
            AssetBundle assetBundle = _loadedAssetBundles.Find(x => x.Equals(asset));
            if (assetBundle != null)
            {
                _loadedAssetBundles.Remove(assetBundle);
                assetBundle.Unload(false);
                _loadedAssetBundlesFileNames.RemoveAt(index);
            }
            Resources.UnloadUnusedAssets();
        }

        public override List<Sprite> ExtractSprites(string path, Texture2D texture)
        {
            // Drops the extension so the query names the asset without it: ui/atlas.png becomes
            // ui/atlas, and every sprite sub-asset of the first matching asset is returned.
            string pathToAssetBundle = System.IO.Path.GetDirectoryName(path) + "/" + System.IO.Path.GetFileNameWithoutExtension(path);
            return FindAssetsByFullPath<Sprite>(pathToAssetBundle);
        }
    }

    /// <summary>
    /// A scene component that receives the loader on construction, and later the navigation
    /// controller through SetNavigationController.
    /// </summary>
    public abstract class StreamingAssetsHelperBase : MonoBehaviour
    {
        public abstract void Init(ResourcesLoaderStreamingAssets loader);
        public abstract void InitNavigationControllerActions(NavigationControllerBase navigationController);

    }
}
