/*
 * Runs the three resource loaders against files copied under the test output's Resources and
 * Assets folders. It also checks that a loader settings component attaches sprites when its page
 * is enabled and releases them when the page is disabled. The default loader reads Unity
 * resources, the bytes loader builds textures from raw bytes and slices them by their meta, and
 * the streaming assets loader is given bundles to load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Pages.ResourcesLoader;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    // Resources/Images: star.png (4x2) and its sprites in star/; Resources/Bytes: star.png.bytes
    // with a meta slicing it into "left" and "right", and tile.jpg.bytes with a meta of its own.
    public class ResourcesLoaderTests : EngineTest
    {
        /// <summary>
        /// An empty concrete subclass, so the settings base can be added to a page with
        /// AddComponent.
        /// </summary>
        private class LoaderSettings : ResourcesLoaderSettingsBase
        {
        }

        public ResourcesLoaderTests()
        {
            // xUnit builds a new instance for each test, so this folder is added before every
            // test, and Load paths such as "Images/star" resolve under it.
            EngineHost.ResourceFolders.Add(Path.Combine(AppContext.BaseDirectory, "Resources"));
        }

        [Fact]
        public void DefaultLoaderReadsResourcesAndSpritesFromTheImagesFolder()
        {
            var loader = new ResourcesLoaderDefault();

            var texture = loader.Load<Texture>("Images/star");
            Assert.Equal(4, texture.width);
            // Here a missing resource gives null, while the bytes loader throws for one.
            Assert.Null(loader.Load<Texture>("Images/none"));
            var sprites = loader.ExtractSprites("Images/star.png", (Texture2D) texture);
            Assert.Equal(new[] { "left", "right" }, sprites.Select(s => s.name).OrderBy(n => n));
        }

        [Fact]
        public void BytesLoaderMakesTexturesFromBytesAndSlicesThemByTheMeta()
        {
            var loader = new ResourcesLoaderBytes();

            var texture = (Texture2D) loader.Load<Texture>("Bytes/star");
            Assert.Equal(new[] { 4, 2 }, new[] { texture.width, texture.height });
            var sprites = loader.ExtractSprites("Bytes/star", texture);
            // The names are not sorted, unlike in the default loader's check, so the order "left",
            // "right" is part of what is tested. "right" is the right 2 x 2 half of the 4 x 2
            // texture.
            Assert.Equal(new[] { "left", "right" }, sprites.Select(s => s.name));
            Assert.Equal(new Rect(2, 0, 2, 2), sprites[1].rect);
            Assert.Same(texture, loader.Load<Texture>("Bytes/star"));
            Assert.Throws<ArgumentException>(() => loader.Load<Texture>("Bytes/none"));
            // A jpg takes the wrap mode of its own meta (Repeat); without one it would be Clamp.
            Assert.Equal(TextureWrapMode.Repeat, loader.Load<Texture>("Bytes/tile").wrapMode);
        }

        [Fact]
        public void StreamingAssetsLoader_RunsWithoutItsHelper_AndFindsNoSpritesWhereNoBundleHasThem()
        {
            EngineHost.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets");
            var loader = new ResourcesLoaderStreamingAssets();
            loader.SetNavigationController(null);
            loader.LoadBundles(new List<string> { "graphics" }, false);
            Assert.Empty(loader.ExtractSprites("Graphics/none.png", null));
        }

        [Fact]
        public void SettingsPutSpritesOnEnableAndTakeThemOffOnDisable()
        {
            EntryPointBase.ResourcesLoader = new ResourcesLoaderDefault();
            var page = new GameObject("Page");
            // The page starts inactive, so the settings component's enable step runs only once its
            // image and target renderer are listed and the loader is set on EntryPointBase.
            page.SetActive(false);
            var renderer = page.AddComponent<SpriteRenderer>();
            var settings = page.AddComponent<LoaderSettings>();
            settings.ImagesToLoad.Add(new AssetToLoad { Path = "Images/star.png" });
            settings.ImagesToLoad[0].ObjectsToLoading.Add(new ObjectToAttach { Component = renderer, SpriteName = "right" });

            page.SetActive(true);
            Assert.Equal("right", renderer.sprite.name);
            page.SetActive(false);
            Assert.Null(renderer.sprite);
            Assert.Null(settings.ImagesToLoad[0].LoadedTexture);
        }
    }
}
