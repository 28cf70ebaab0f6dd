/*
 * Loads textures from a resources loader into configured UI images, sprite renderers and
 * materials, and releases them again, both in play mode and in the editor. LoadAssets raises
 * LoadStarted, fills materials and then images, and raises LoadFinished. UnloadAssets mirrors this
 * with the unload events: it clears the targets and then hands each texture back to
 * EntryPointBase.ResourcesLoader. For image targets, a component whose exact type is a key in
 * ComponentsWithoutReflection is set through its delegate accessors, and any other component goes
 * through ReflectionLoader. Awake fills that map, and OnEnable and OnDisable load or unload when
 * their flags allow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;
using SpriteRenderer = UnityEngine.SpriteRenderer;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.ResourcesHelpers;

namespace Assets.CyneTec.Unity3D.Pages.ResourcesLoader
{
    [ExecuteInEditMode]
    public abstract class ResourcesLoaderSettingsBase : MonoBehaviour
    {
        /// <summary>
        /// Within this class the detected lists are used only when resetting, where each entry's
        /// LoadedTexture is set to null without unloading anything.
        /// </summary>
        public List<AssetToLoad> DetectedImages = new List<AssetToLoad>();
        /// <summary>
        /// Null entries, entries with an empty Path and entries with no ObjectsToLoading are
        /// skipped, both on load and on reset.
        /// </summary>
        public List<AssetToLoad> ImagesToLoad = new List<AssetToLoad>();
        public List<AssetToLoad> DetectedMaterials = new List<AssetToLoad>();
        /// <summary>
        /// A material entry is processed whenever its Path is non-empty, even with no attached
        /// objects, so its texture is still loaded and unloaded.
        /// </summary>
        public List<AssetToLoad> MaterialsToLoad = new List<AssetToLoad>();

        public bool LoadOnEnable = true;
        public bool UnloadOnDisable = true;
        public bool UnloadOnNavigateFromCompleted;

        /// <summary>
        /// Only GetLoadUnloadRules uses this prefix, to turn each entry Path into a
        /// project-relative file path.
        /// </summary>
        private const string PathToResources = "Assets/Resources/";
        /// <summary>
        /// Keys are matched with component.GetType(), so only the exact registered type takes the
        /// delegate path; a subclass of Image, for example, goes to ReflectionLoader instead.
        /// </summary>
        protected Dictionary<Type, List<AccessResources>> ComponentsWithoutReflection = new Dictionary<Type, List<AccessResources>>();

        protected ResourcesLoaderSettingsBase()
        {
        }

        #region Events

        public event Action LoadStarted;
        public event Action LoadFinished;
        public event Action UnloadStarted;
        public event Action UnloadFinished;

        protected virtual void OnLoadStarted()
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot cause a call through null; the other three
            // raisers follow the same pattern.
            var handler = LoadStarted;
            if (handler != null) handler();
        }

        protected virtual void OnLoadFinished()
        {
            var handler = LoadFinished;
            if (handler != null) handler();
        }

        protected virtual void OnUnloadStarted()
        {
            var handler = UnloadStarted;
            if (handler != null) handler();
        }

        protected virtual void OnUnloadFinished()
        {
            var handler = UnloadFinished;
            if (handler != null) handler();
        }
        #endregion

        private void Awake()
        {
            // Unity calls Awake before OnEnable, so the map is ready before LoadOnEnable triggers
            // the first load.
            InitComponentsWithoutReflection();
        }

        private void Reset()
        {
        }

        public virtual void InitComponentsWithoutReflection()
        {
            // Clearing first lets this run again without Dictionary.Add throwing on a duplicate
            // key; an override that calls the base and then adds more types must not add
            // SpriteRenderer or Image again.
            ComponentsWithoutReflection.Clear();

            // Both registered accessors report Sprite as their Type, so LoadImages takes its
            // sprite-extraction branch for them and never hands them the raw texture.
            ComponentsWithoutReflection.Add(typeof(SpriteRenderer), new List<AccessResources>
            {
                new AccessResources
                {
                    GetResources = c => ((SpriteRenderer)c).sprite,
                    SetResources = (c, value) => ((SpriteRenderer)c).sprite = value as Sprite,
                    Type = typeof(Sprite)
                }
            });

            ComponentsWithoutReflection.Add(typeof(Image), new List<AccessResources>
            {
                new AccessResources
                {
                    GetResources = c => ((Image)c).sprite,
                    SetResources = (c, value) => ((Image)c).sprite = value as Sprite,
                    Type = typeof(Sprite)
                }
            });
        }

        private void OnEnable()
        {
            if (LoadOnEnable)
            {
                LoadAssets();
            }
        }

        private void OnDisable()
        {
            if (UnloadOnDisable)
            {
                UnloadAssets();
            }
        }

        /// <summary>
        /// Uses the same skip rules as LoadImages, so only entries that could have been loaded are
        /// cleared: each target gets null through its accessors or through ReflectionLoader, and
        /// then the texture is released.
        /// </summary>
        private void ResetImages()
        {
            for (int i = 0; i < ImagesToLoad.Count; i++)
            {
                AssetToLoad assetToLoad = ImagesToLoad[i];
                if (assetToLoad != null)
                {
                    if (string.IsNullOrEmpty(assetToLoad.Path) || assetToLoad.ObjectsToLoading.Count == 0)
                    {
                        continue;
                    }

                    foreach (ObjectToAttach objectToLoading in assetToLoad.ObjectsToLoading)
                    {
                        Component component = objectToLoading.Component;

                        if (ComponentsWithoutReflection.ContainsKey(component.GetType()))
                        {
                            List<AccessResources> accessors = ComponentsWithoutReflection[component.GetType()];
                            foreach (var accessor in accessors)
                            {
                                accessor.SetResources(component, null);
                            }
                        }
                        else
                        {
                            ReflectionLoader.ResetImageWithReflection(objectToLoading);
                        }

                    }


                    // The field is cleared before Unload, so the entry no longer holds the texture
                    // once the loader has been asked to release it.
                    var mainTex = assetToLoad.LoadedTexture;
                    assetToLoad.LoadedTexture = null;
                    EntryPointBase.ResourcesLoader.Unload(mainTex);
                }


            }
            foreach (var assetToLoad in DetectedImages)
            {
                assetToLoad.LoadedTexture = null;
            }
        }

        private void ResetMaterials()
        {
            for (int i = 0; i < MaterialsToLoad.Count; i++)
            {
                AssetToLoad assetToLoad = MaterialsToLoad[i];
                if (assetToLoad != null)
                {
                    if (string.IsNullOrEmpty(assetToLoad.Path))
                    {
                        continue;
                    }
                    foreach (ObjectToAttach objectToLoading in assetToLoad.ObjectsToLoading)
                    {
                        // A missing material is logged and skipped, so the remaining targets of
                        // the same entry are still cleared.
                        if (objectToLoading.Material == null)
                        {
                            Debug.LogError("Missing material! " + assetToLoad.Path);
                            continue;
                        }

                        objectToLoading.Material.mainTexture = null;
                    }

                    var mainTex = assetToLoad.LoadedTexture;
                    assetToLoad.LoadedTexture = null;
                    EntryPointBase.ResourcesLoader.Unload(mainTex);
                }

            }
            foreach (var assetToLoad in DetectedMaterials)
            {
                assetToLoad.LoadedTexture = null;
            }
        }

        private void LoadImages()
        {
            for (int i = 0; i < ImagesToLoad.Count; i++)
            {
                AssetToLoad assetToLoad = ImagesToLoad[i];
                if (assetToLoad != null)
                {
                    if (string.IsNullOrEmpty(assetToLoad.Path) || assetToLoad.ObjectsToLoading.Count == 0)
                    {
                        continue;
                    }

                    // The texture is loaded by PathWithoutExtension, while sprite extraction below
                    // is given the full Path.
                    assetToLoad.LoadedTexture = EntryPointBase.ResourcesLoader.Load<Texture>(assetToLoad.PathWithoutExtension);

                    foreach (ObjectToAttach objectToLoading in assetToLoad.ObjectsToLoading)
                    {
                        Component component = objectToLoading.Component;

                        if (ComponentsWithoutReflection.ContainsKey(component.GetType()))
                        {
                            List<AccessResources> accessors = ComponentsWithoutReflection[component.GetType()];
                            foreach (var accessor in accessors)
                            {
                                // Texture is checked before Sprite, and an accessor whose Type is
                                // neither is left untouched.
                                if (typeof(Texture).IsAssignableFrom(accessor.Type))
                                {
                                    accessor.SetResources(component, assetToLoad.LoadedTexture);
                                }
                                else if (typeof(Sprite).IsAssignableFrom(accessor.Type))
                                {
                                    // Sprites are extracted again for every target and accessor.
                                    // The cast throws if the loaded texture is a non-null Texture
                                    // that is not a Texture2D. Find yields null when no sprite
                                    // name equals SpriteName, which then clears the target.
                                    List<Sprite> sprites = EntryPointBase.ResourcesLoader.ExtractSprites(assetToLoad.Path, (Texture2D)assetToLoad.LoadedTexture);
                                    Sprite sp = sprites.Find(x => x.name.Equals(objectToLoading.SpriteName));
                                    accessor.SetResources(component, sp);
                                }
                            }
                        }
                        else
                        {
                            ReflectionLoader.SetImageWithReflection(objectToLoading, assetToLoad);
                        }
                    }
                }
            }
        }

        private void LoadMaterials()
        {
            for (int i = 0; i < MaterialsToLoad.Count; i++)
            {
                AssetToLoad assetToLoad = MaterialsToLoad[i];
                if (assetToLoad != null)
                {
                    if (string.IsNullOrEmpty(assetToLoad.Path))
                    {
                        continue;
                    }

                    assetToLoad.LoadedTexture = EntryPointBase.ResourcesLoader.Load<Texture>(assetToLoad.PathWithoutExtension);

                    foreach (ObjectToAttach objectToLoading in assetToLoad.ObjectsToLoading)
                    {
                        if (objectToLoading.Material == null)
                        {
                            Debug.LogError("Missing material! " + assetToLoad.Path);
                            continue;
                        }

                        // Every attached material receives the same loaded texture as its
                        // mainTexture.
                        objectToLoading.Material.mainTexture = assetToLoad.LoadedTexture;
                    }
                }
            }
        }

        private void UnloadImages()
        {
            ResetImages();
        }

        private void UnloadMaterials()
        {
            ResetMaterials();
        }

        /// <summary>
        /// Each entry adds two lines, the file and its .meta, each preceded by a newline, with
        /// materials listed before images. For a Path of ui/bg.png this gives a newline,
        /// Assets/Resources/ui/bg.png, a newline, then Assets/Resources/ui/bg.png.meta; with both
        /// lists empty it returns an empty string.
        /// </summary>
        public string GetLoadUnloadRules()
        {
            string rules = string.Empty;
            foreach (var assetToLoad in MaterialsToLoad)
            {
                rules += Environment.NewLine
                         + PathToResources + assetToLoad.Path;

                rules += Environment.NewLine
                         + PathToResources + assetToLoad.Path + ".meta";
            }

            foreach (var assetToLoad in ImagesToLoad)
            {
                rules += Environment.NewLine
                         + PathToResources + assetToLoad.Path;

                rules += Environment.NewLine
                         + PathToResources + assetToLoad.Path + ".meta";
            }
            return rules;
        }

        /// <summary>
        /// Also callable from the component's context menu in the editor; materials are filled
        /// before images, and LoadFinished fires only after both have run.
        /// </summary>
        [ContextMenu("Load Assets")]
        public void LoadAssets()
        {
            OnLoadStarted();
            LoadMaterials();
            LoadImages();
            OnLoadFinished();
        }

        /// <summary>
        /// Materials are cleared before images, between UnloadStarted and UnloadFinished.
        /// </summary>
        [ContextMenu("Unload Assets")]
        public void UnloadAssets()
        {
            OnUnloadStarted();
            UnloadMaterials();
            UnloadImages();
            OnUnloadFinished();
        }

        /// <summary>
        /// Loads the assets into their targets first, then removes this component at once with
        /// DestroyImmediate, which also works from the context menu in edit mode.
        /// </summary>
        [ContextMenu("Remove safely")]
        public void RemoveSafely()
        {
            LoadAssets();
            DestroyImmediate(this);
        }
    }

}
