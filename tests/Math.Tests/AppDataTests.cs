/*
 * Checks how AppData finds a build's data and the list of other apps from the resource files under
 * the test output's Resources folder, along with the warnings and errors it logs for missing
 * builds, unknown apps and apps without an icon.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.CyneTec.Unity3D.MoreGames;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class AppDataTests : EngineTest
    {
        public AppDataTests()
        {
            // Each test instance adds the Resources folder beside the test binaries to the host's
            // resource search.
            EngineHost.ResourceFolders.Add(Path.Combine(AppContext.BaseDirectory, "Resources"));
        }

        [Fact]
        public void BuildDataIsFoundByAppAndBuildName()
        {
            Assert.Equal("MA_FULL_KEY", AppData.GetAppBuildData("ma", "googleFull").AnalyticsId);
            Assert.Equal("MA_FREE_KEY", AppData.GetAppBuildData("ma", "googleFree").AnalyticsId);
            // An unknown build or an unknown app gives null; only the missing build is checked for
            // a warning.
            Assert.Null(AppData.GetAppBuildData("ma", "amazonFull"));
            Assert.Null(AppData.GetAppBuildData("xx", "googleFull"));
            Assert.Contains("Warning: Can not find build amazonFull", EngineHost.Log);
        }

        [Fact]
        public void StoreListWinsOverDefaultAndAppsWithoutIconAreDropped()
        {
            var apps = AppData.GetApps("ma", "googleFull", a => a.OtherApps).ToList();
            var app = Assert.Single(apps);
            // The store's list is taken over the default and keeps only ab, with its store listing
            // id.
            Assert.Equal(new[] { "com.example.ab.listing", "ab", "ABC" }, new[] { app.Id, app.Icon, app.Name });
            Assert.Contains(EngineHost.Log, l => l.StartsWith("Warning: Incorrect app data: icon= id=com.example.cd.free name=Colors"));
        }

        [Fact]
        public void DefaultListIsUsedWhenTheStoreHasNoneAndUnknownAppsAreSkipped()
        {
            Assert.Equal(new[] { "ABC" }, AppData.GetApps("ma", "googleFree", a => a.OtherApps).Select(a => a.Name));
            Assert.Contains("Error: Can not find app: zz", EngineHost.Log);
            // The amazon build has no free edition and ab has no amazon entry: no id, so ab is hidden.
            Assert.Empty(AppData.GetApps("ma", "amazonFull", a => a.RelatedApps));
            // cd lists no apps; an app without an icon or a name for the store is hidden too.
            Assert.Empty(AppData.GetApps("cd", "googleFull", a => a.RelatedApps));
            // Asking for cd directly gives nothing under amazonFull, and ef, which has no entry,
            // gives nothing under googleFull.
            Assert.Empty(AppData.GetApps("ma", "amazonFull", a => new List<string> { "cd" }));
            Assert.Empty(AppData.GetApps("ma", "googleFull", a => new List<string> { "ef" }));
        }
    }
}
