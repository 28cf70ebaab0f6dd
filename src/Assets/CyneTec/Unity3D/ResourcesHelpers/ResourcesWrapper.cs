using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using UnityEngine;
using System.Linq;
using Assets.CyneTec.Unity3D.Pages.ResourcesLoader;

namespace Assets.CyneTec.Unity3D.ResourcesHelpers
{
    /// <summary>
    /// This class is created for loading local files from different locations
    /// (for example, downloaded or connected locally). Use it for files like
    /// png or jpg, svg. When you load something like title of android application
    /// or other system staff you get more usual Resources class.
    /// </summary>
    [System.Obsolete("Use ApplicationBase.Loader instead")]
    public class ResourcesWrapper : MonoBehaviour
    {
        /// <summary>
        /// Tracks textures made from bytes so UnloadAsset can destroy them; Resources.UnloadAsset
        /// cannot free them.
        /// </summary>
        private static List<UnityEngine.Object> _texturesFromBytes = new List<UnityEngine.Object>();

        /// <summary>
        /// Load data and resources from nonstandard local sources.
        /// If something cannot be loaded here, default, unity way is used instead.
        /// </summary>
        /// <param name="path">The path to the Object to retrieve.</param>
        /// <param name="textureFormat">Texture format of loaded bytes.</param>
        /// <param name="filterMode">Filter mode of loaded texture.</param>
        /// <returns>The Object retrieved by file name.</returns>
        [System.Obsolete("Use ApplicationBase.Loader instead")]
        public static UnityEngine.Object Load(
            string path, 
            TextureFormat textureFormat = TextureFormat.RGBA32, 
            FilterMode filterMode = FilterMode.Bilinear)
        {
            // In any load mode other than Bytes this always returns a Texture from Resources,
            // whatever the requested asset is.
            if (EntryPointBase.Current.LoadType != EntryPointBase.ResourcesLoadType.Bytes)
            {
                return Resources.Load<Texture>(path);
            }
            return LoadBytes(path, textureFormat, filterMode);      
        }

        /// <summary>
        /// Load image from bytes array. Manually convert hexes to images.
        /// </summary>
        /// <param name="path">The path to the file to load.</param>
        /// <param name="textureFormat">Texture format of loaded bytes.</param>
        /// <param name="filterMode">Filter mode of loaded texture.</param>
        /// <returns>The Object retrieved by file name.</returns>
        [System.Obsolete("Use ApplicationBase.Loader instead")]
        public static UnityEngine.Object LoadBytes(
            string path, 
            TextureFormat textureFormat = TextureFormat.RGBA32, 
            FilterMode filterMode = FilterMode.Bilinear)
        {
            // The exact path is tried first, then with ".png" appended, for byte assets stored
            // with their extension in the name.
            var textAsset = Resources.Load<TextAsset>(path);
            if (textAsset == null)
            {
                textAsset = Resources.Load<TextAsset>(path + ".png");
            }

            if (textAsset == null)
            {
                return null;
            }
            // The 2x2 size is replaced by LoadImage with the decoded image size.
            var texture = new Texture2D(2, 2, textureFormat, false) {filterMode = filterMode};
            texture.LoadImage(textAsset.bytes);
            // Every call adds a new texture, even for the same path, so each one has to be
            // unloaded on its own.
            _texturesFromBytes.Add(texture);
            return texture;
        }

        /// <summary>
        /// Unload asset
        /// </summary>
        /// <param name="assetToUnload"></param>
        [System.Obsolete("Use ApplicationBase.ResourcesLoader.Unload instead")]
        public static void UnloadAsset(UnityEngine.Object assetToUnload)
        {
            // Returns early on null, so callers can pass an asset that was never loaded.
            if (assetToUnload == null) return;
            if (_texturesFromBytes.Contains(assetToUnload))
            {
                _texturesFromBytes.Remove(assetToUnload);
                Destroy(assetToUnload);
            }
            else
            {
                Resources.UnloadAsset(assetToUnload);
            }
        }
    }

    /// <summary>
    /// This class provides set and get methods for the type of resources.
    /// </summary>
    public class AccessResources
    {
        /// <summary>
        /// Type of accessed resources
        /// </summary>
        public System.Type Type;
        /// <summary>
        /// Returns setter method for this resources.
        /// First argument is resource to insert the second by path.
        /// </summary>
        public System.Action<UnityEngine.Object, UnityEngine.Object> SetResources;
        /// <summary>
        /// Returns getter method for this resources.
        /// Returns resource by provided path as the only argument.
        /// </summary>
        public System.Func<UnityEngine.Object, UnityEngine.Object> GetResources;
    }
}
