using System;
using System.IO;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Pages.NGUI.ResourcesLoader;
using Assets.CyneTec.Unity3D.Pages.ResourcesLoader;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>
    /// How the game loads its images (--load): the loading page's picture, which its resources
    /// loader settings load at start-up, the atlas materials the Bytes mode fills, and for the
    /// StreamingAssets mode the helper that loads the asset bundle.
    /// </summary>
    public partial class Scene
    {
        private void BuildLoadModes()
        {
            // A new process: the first Awake makes the loader of the chosen mode.
            EntryPointBase.ResourcesLoader = null;
            EngineHost.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets");
            App.LoadType = Options.Load;
            App.ButtonsMaterial = new Material { name = "Buttons" };
            App.RewardsMaterial = new Material { name = "Rewards" };

            var picture = Child(App.LoadingSplashScreenPrefab, "Picture").AddComponent<UITexture>();
            var settings = App.LoadingSplashScreenPrefab.AddComponent<ResourcesLoaderSettingsNGUI>();
            settings.LoadOnEnable = settings.UnloadOnDisable = false;
            var image = new AssetToLoad { Path = "Graphics/Loading/loading.png" };
            image.ObjectsToLoading.Add(new ObjectToAttach { Component = picture });
            settings.ImagesToLoad.Add(image);

            if (App.LoadType == EntryPointBase.ResourcesLoadType.StreamingAssets)
                Root.AddComponent<StreamingAssetsHelper>().AssetBundles.Add("graphics");
        }
    }
}
