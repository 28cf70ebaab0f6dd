/*
 * Forwards loading straight to Unity's Resources. Unload destroys scene objects, meaning
 * Components and GameObjects, and passes other assets to Resources.UnloadAsset, which accepts only
 * standalone assets. ExtractSprites ignores the texture argument and loads every sprite stored at
 * the path with its extension removed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages.ResourcesLoader
{
    public class ResourcesLoaderDefault : ResourcesLoaderBase
    {
        public override T Load<T>(string path)
        {
            return Resources.Load<T>(path);
        }

        public override void Unload(UnityEngine.Object asset)
        {
            if (asset is Component || asset is GameObject)
            {
                UnityEngine.Object.Destroy(asset);
            }
            else
            {
                Resources.UnloadAsset(asset);
            }
        }
        
        public override List<Sprite> ExtractSprites(string path, Texture2D texture)
        {
            // Example: "UI/icons.png" becomes "UI/icons".
            var folderPath = Path.GetDirectoryName(path) + "/" + Path.GetFileNameWithoutExtension(path);
            return Resources.LoadAll<Sprite>(folderPath).ToList();
        }


        public override void SetNavigationController(NavigationControllerBase navigationController)
        {
        }
    }
}
