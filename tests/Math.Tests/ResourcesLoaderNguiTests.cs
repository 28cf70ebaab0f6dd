using System;
using System.IO;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Pages.NGUI.ResourcesLoader;
using Assets.CyneTec.Unity3D.Pages.ResourcesLoader;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class ResourcesLoaderNguiTests : EngineTest
    {
        [Fact]
        public void NguiSettingsPutTexturesOnUITexturesWithoutAFieldName()
        {
            EngineHost.ResourceFolders.Add(Path.Combine(AppContext.BaseDirectory, "Resources"));
            EntryPointBase.ResourcesLoader = new ResourcesLoaderDefault();
            var page = new GameObject("Page");
            page.SetActive(false);
            var texture = page.AddComponent<UITexture>();
            var settings = page.AddComponent<ResourcesLoaderSettingsNGUI>();
            settings.ImagesToLoad.Add(new AssetToLoad { Path = "Images/star.png" });
            settings.ImagesToLoad[0].ObjectsToLoading.Add(new ObjectToAttach { Component = texture });

            page.SetActive(true);
            Assert.Equal(4, texture.mainTexture.width);
            page.SetActive(false);
            Assert.Null(texture.mainTexture);
        }
    }
}
