/*
 * Loads the AppsData JSON text asset into two static tables: the app list here and
 * BuildsRelation.AllBuilds. It then answers queries about store ids, analytics ids and
 * cross-promotion lists for the running app and build, both read from EntryPointBase.Current.
 * Public queries reach the data through GetAllApps, which reads the asset on first use, so there
 * is no separate initialization call. Version lookups map the running build name through its
 * BuildsRelation to the full or free build name, then read that app's entry for that build, where
 * a redirect id replaces the plain id. GetApps turns a list of short names into display entries
 * with id, name and icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.MoreGames
{
    /// <summary>
    /// One app from the JSON: its short name, the object under the "default" key, and one
    /// AppBuildData for each other key.
    /// </summary>
    public class AppData
    {
        public string ShortName { get; set; }
        public AppBuildData DefaultData { get; set; }
        /// <summary>
        /// Keyed by build name, the same names BuildsRelation.AllBuilds uses, so a lookup by the
        /// running build name finds this app's data for that build.
        /// </summary>
        public readonly Dictionary<string, AppBuildData> StoreDatas = new Dictionary<string, AppBuildData>();
        public const string AppsDataJson = "AppsData";
        /// <summary>
        /// Shared cache behind every query. It stays empty while the asset is missing or lists no
        /// apps, and in that case each GetAllApps call reads the asset again.
        /// </summary>
        private static readonly List<AppData> AllAppsData = new List<AppData>();

        /// <summary>
        /// Returns an empty string when the running app or build is not in the data.
        /// </summary>
        public static string GetId()
        {
            return GetIdByShortName(EntryPointBase.Current.ShortName);
        }

        /// <summary>
        /// Returns an empty string when the app or build is missing; otherwise whatever analyticsId
        /// the entry carried.
        /// </summary>
        public static string GetAnalyticsId()
        {
            var appBuildData = GetAppBuildData(EntryPointBase.Current.ShortName);
            return appBuildData == null ? String.Empty : appBuildData.AnalyticsId;
        }

        public static string GetIdByShortName(string shortName)
        {
            var appBuildData = GetAppBuildData(shortName);
            return appBuildData == null ? String.Empty : appBuildData.Id;
        }

        /// <summary>
        /// Results follow EntryPointBase.Current.BuildName at the moment of the call.
        /// </summary>
        public static AppBuildData GetAppBuildData(string shortName)
        {
            var buildName = EntryPointBase.Current.BuildName;
            return GetAppBuildData(shortName, buildName);
        }

        /// <summary>
        /// Logs a warning and returns null when the short name is unknown or the app has no entry
        /// for the build. The default entry is not used as a fallback here.
        /// </summary>
        public static AppBuildData GetAppBuildData(string shortName, string buildName)
        {
            // Takes the first app with this short name.
            var currentApp = GetAllApps().FirstOrDefault(a => a.ShortName == shortName);
            if (currentApp == null)
            {
                Debug.LogWarning("Can not find app in AppData.");
                return null;
            }

            if (!currentApp.StoreDatas.ContainsKey(buildName))
            {
                Debug.LogWarning("Can not find build " + buildName);
                return null;
            }

            return currentApp.StoreDatas[buildName];
        }

        /// <summary>
        /// Same lookup as GetAppBuildData but silent and string based: an unknown app, an empty
        /// build name or a missing build all give an empty string. A non-empty redirectId replaces
        /// the id, so id "a" with redirectId "b" returns "b".
        /// </summary>
        private static string GetIdOrRedirectId(string appShortName, string buildName)
        {
            var appDatas = GetAllApps();
            var appData = appDatas.Find(a => a.ShortName == appShortName);

            if (appData == null || String.IsNullOrEmpty(buildName) || !appData.StoreDatas.ContainsKey(buildName))
            {
                return String.Empty;
            }

            var appBuildData = appData.StoreDatas[buildName];
            var id = appBuildData.Id;
            if (!String.IsNullOrEmpty(appBuildData.RedirectId))
            {
                id = appBuildData.RedirectId;
            }
            return id;
        }

        /// <summary>
        /// Maps the running build to a sibling build through the relation selector and returns the
        /// target app's id for that build. Example: if the relation stored for the running build
        /// has Full "x" and Free "y", GetFullVersionId reads the app's entry under "x". Returns an
        /// empty string when the running build has no relation.
        /// </summary>
        public static string GetVersionId(string appShortName, Func<BuildsRelation, string> relation)
        {
            var buildName = EntryPointBase.Current.BuildName;
            // AllBuilds is only filled as a side effect of reading the JSON, so an empty table
            // triggers the load. If apps are already cached, GetAllApps does not read again.
            if (BuildsRelation.AllBuilds.Count == 0)
            {
                GetAllApps();
            }
            if (!BuildsRelation.AllBuilds.ContainsKey(buildName))
            {
                return String.Empty;
            }

            var buildsRelation = BuildsRelation.AllBuilds[buildName];
            var storeName = relation(buildsRelation);
            return GetIdOrRedirectId(appShortName, storeName);
        }

        /// <summary>
        /// Prefers the free build's id and falls back to the full build's id when the free one is
        /// empty.
        /// </summary>
        public static string GetAnyVersionId(string appShortName)
        {
            var id = GetFreeVersionId(appShortName);
            if (String.IsNullOrEmpty(id))
            {
                id = GetFullVersionId(appShortName);
            }
            return id;
        }

        public static string GetFullVersionId(string appShortName)
        {
            return GetVersionId(appShortName, relation => relation.Full);
        }

        public static string GetFreeVersionId(string appShortName)
        {
            return GetVersionId(appShortName, relation => relation.Free);
        }

        public static string GetFullVersionId()
        {
            return GetFullVersionId(EntryPointBase.Current.ShortName);
        }

        /// <summary>
        /// Both this and GetOtherApps pass the running app and build to GetApps; they differ only
        /// in which name list the selector reads.
        /// </summary>
        public static IEnumerable<AppBuildData> GetRelatedApps()
        {
            var appShortName = EntryPointBase.Current.ShortName;
            var buildName = EntryPointBase.Current.BuildName;
            return GetApps(appShortName, buildName, a => a.RelatedApps);
        }

        public static IEnumerable<AppBuildData> GetOtherApps()
        {
            var appShortName = EntryPointBase.Current.ShortName;
            var buildName = EntryPointBase.Current.BuildName;
            return GetApps(appShortName, buildName, a => a.OtherApps);
        }

        /// <summary>
        /// Builds the promotion list for currentApp, where store is a build name. Logs an error and
        /// returns null for an unknown app or an empty store; otherwise returns a new list,
        /// possibly empty. The selector may return null, which counts as no names.
        /// </summary>
        public static IEnumerable<AppBuildData> GetApps(string currentApp, string store, Func<AppBuildData, List<string>> byRaletions)
        {
            var allAppsData = GetAllApps();
            var currentAppData = allAppsData.Find(a => a.ShortName == currentApp);
            if (currentAppData == null)
            {
                Debug.LogError("Can not find application:'" + currentApp + "' Insert correct shortName for Application.");
                return null;
            }
            if (string.IsNullOrEmpty(store))
            {
                Debug.LogError("Insert correct store name for Application.");
                return null;
            }

            // Searching data for default store.
            var defaultDataAppNames = byRaletions(currentAppData.DefaultData);

            // Searching data for current store.
            var storeAppNames = new List<string>();
            // The store's list is used only when it exists and is non-empty. Otherwise the default
            // list is used, and an empty list when both are null, so an empty store list does not
            // hide the default list.
            if (currentAppData.StoreDatas.ContainsKey(store))
            {
                storeAppNames = byRaletions(currentAppData.StoreDatas[store]);
            }

            // Select correct list of names of apps.
            List<string> appsNames = (storeAppNames != null) && storeAppNames.Count > 0 ? storeAppNames : defaultDataAppNames ?? new List<string>();
            var relatedAppsList = new List<AppBuildData>();
            foreach (var app in appsNames)
            {
                var appData = allAppsData.Find(a => a.ShortName == app);
                if (appData == null)
                {
                    Debug.LogError("Can not find app: " + app);
                    continue;
                }

                // Checked once per name, so a store missing from AllBuilds logs once for each
                // listed app and yields an empty result.
                if (!BuildsRelation.AllBuilds.ContainsKey(store))
                {
                    Debug.LogError("Can not find store: " + store);
                    continue;
                }

                // Select prefered version if there is not prefered version we'll use available version.
                var fullVersionName = BuildsRelation.AllBuilds[store].Full;
                var freeVersionName = BuildsRelation.AllBuilds[store].Free;
                // The id prefers the free build, while name and icon prefer the default entry, so
                // one result can combine, for example, the free build's id with the default icon.
                var id = GetId(appData, fullVersionName, freeVersionName);
                var name = GetName(appData, fullVersionName, freeVersionName);
                var icon = GetIcon(appData, fullVersionName, freeVersionName);
                var appBuildData = new AppBuildData()
                {
                    Icon = icon,
                    Name = name,
                    Id = id
                };

                // An app with no entry under either build name gets an empty id and is dropped
                // here with a warning.
                if (!String.IsNullOrEmpty(appBuildData.Icon)
                    && !String.IsNullOrEmpty(appBuildData.Id)
                    && !String.IsNullOrEmpty(appBuildData.Name))
                {
                    relatedAppsList.Add(appBuildData);
                }
                else
                {
                    Debug.LogWarning("Incorrect app data: icon=" + appBuildData.Icon + " id=" + appBuildData.Id + " name=" + appBuildData.Name + " Maybe this application is not published in this store.");
                }
            }
            return relatedAppsList;
        }

        /// <summary>
        /// Default data wins, then the full build, then the free build; an app with none of them
        /// gets an empty icon.
        /// </summary>
        private static string GetIcon(AppData appData, string fullVersionName, string freeVersionName)
        {
            if (!String.IsNullOrEmpty(appData.DefaultData.Icon))
            {
                return appData.DefaultData.Icon;
            }
            if (!String.IsNullOrEmpty(fullVersionName) && appData.StoreDatas.ContainsKey(fullVersionName)
                && !String.IsNullOrEmpty(appData.StoreDatas[fullVersionName].Icon))
            {
                return appData.StoreDatas[fullVersionName].Icon;
            }
            // Unlike the full branch, the free build's icon is returned without an emptiness
            // check, so it may be null or empty; GetApps treats both the same.
            return !String.IsNullOrEmpty(freeVersionName) && appData.StoreDatas.ContainsKey(freeVersionName) ? appData.StoreDatas[freeVersionName].Icon : String.Empty;
        }

        /// <summary>
        /// Same priority as GetIcon: default, then full build, then free build, else empty.
        /// </summary>
        private static string GetName(AppData appData, string fullVersionName, string freeVersionName)
        {
            if (!String.IsNullOrEmpty(appData.DefaultData.Name))
            {
                return appData.DefaultData.Name;
            }
            if (!String.IsNullOrEmpty(fullVersionName) && appData.StoreDatas.ContainsKey(fullVersionName)
                && !String.IsNullOrEmpty(appData.StoreDatas[fullVersionName].Name))
            {
                return appData.StoreDatas[fullVersionName].Name;
            }
            return !String.IsNullOrEmpty(freeVersionName) && appData.StoreDatas.ContainsKey(freeVersionName) ? appData.StoreDatas[freeVersionName].Name : String.Empty;
        }

        /// <summary>
        /// Checks the free build first, then the full build, the reverse of GetIcon and GetName. A
        /// non-empty RedirectId replaces Id.
        /// </summary>
        private static string GetId(AppData appData, string fullVersionName, string freeVersionName)
        {
            AppBuildData buildData;
            if (!String.IsNullOrEmpty(freeVersionName)
                && appData.StoreDatas.ContainsKey(freeVersionName))
            {
                buildData = appData.StoreDatas[freeVersionName];
            }
            else if (!String.IsNullOrEmpty(fullVersionName)
                     && appData.StoreDatas.ContainsKey(fullVersionName))
            {
                buildData = appData.StoreDatas[fullVersionName];
            }else
            {
                return String.Empty;
            }
            var id = buildData.Id;
            if (!String.IsNullOrEmpty(buildData.RedirectId))
            {
                id = buildData.RedirectId;
            }
            return id;
        }

        /// <summary>
        /// Returns the shared list itself, so a caller that modifies it changes the cache.
        /// </summary>
        public static List<AppData> GetAllApps()
        {
            if (AllAppsData.Count == 0)
            {
                ReadAppsData();
            }
            return AllAppsData;
        }

        /// <summary>
        /// Parses in two passes, build relations into BuildsRelation.AllBuilds and then apps into
        /// AllAppsData. Each table is cleared first, so a repeated read does not keep old entries.
        /// </summary>
        private static void ReadAppsData()
        {
            var text = Resources.Load<TextAsset>(AppsDataJson);
            if (text == null)
            {
                Debug.LogError("Can not find AppsDataJson:" + AppsDataJson);
                return;
            }
            var json = JSONObject.Parse(text.text);
            BuildsRelation.AllBuilds.Clear();
            JSONArray jsonBuildsRelations = json.GetArray("buldsRelations");
            foreach (JSONValue jsonBuildRelation in jsonBuildsRelations)
            {
                var buildRelation = new BuildsRelation();
                var jsonObject = jsonBuildRelation.Obj;

                // A relation with both full and free stores the same object under both names, so
                // either build name leads to the other. For example, full "A" and free "B" give
                // AllBuilds["A"] and AllBuilds["B"] that both hold Full "A" and Free "B".
                // Dictionary.Add throws if a build name appears in two relations.
                if (jsonObject.ContainsKey("full"))
                {
                    var full = jsonObject["full"].Str;
                    buildRelation.Full = full;
                    buildRelation.Platform = jsonObject["platform"].Str;
                    buildRelation.StoreName = jsonObject["storeName"].Str;
                    BuildsRelation.AllBuilds.Add(full, buildRelation);
                }

                if (jsonObject.ContainsKey("free"))
                {
                    var free = jsonObject["free"].Str;
                    buildRelation.Free = free;
                    buildRelation.Platform = jsonObject["platform"].Str;
                    buildRelation.StoreName = jsonObject["storeName"].Str;
                    BuildsRelation.AllBuilds.Add(free, buildRelation);
                }
            }

            var jsonApps = json.GetArray("apps");
            AllAppsData.Clear();
            foreach (JSONValue jsonApp in jsonApps)
            {
                var app = new AppData();
                var jsonObject = jsonApp.Obj;
                var shortname = jsonObject["shortName"].Str;
                app.ShortName = shortname;
                var jsonDefaultData = jsonObject["default"].Obj;
                app.DefaultData = ParsBuldData(jsonDefaultData);
                // Every remaining key of the app object is taken as a build name whose value is
                // read as an object.
                foreach (var kvp in jsonObject)
                {
                    var key = kvp.Key;
                    if (key == "shortName"
                        || key == "default")
                    {
                        continue;
                    }
                    app.StoreDatas.Add(key, ParsBuldData(kvp.Value.Obj));
                }
                AllAppsData.Add(app);
            }
        }

        /// <summary>
        /// Copies each known field only when its key is present, so absent fields keep
        /// AppBuildData's defaults. List fields take the string value of each array element.
        /// </summary>
        private static AppBuildData ParsBuldData (JSONObject jsonObject)
        {
            var appBuildData = new AppBuildData();
            if (jsonObject.ContainsKey("id"))
            {
                appBuildData.Id = jsonObject["id"].Str;
            }
            if (jsonObject.ContainsKey("icon"))
            {
                appBuildData.Icon = jsonObject["icon"].Str;
            }
            if (jsonObject.ContainsKey("name"))
            {
                appBuildData.Name = jsonObject["name"].Str;
            }
            if (jsonObject.ContainsKey("redirectId"))
            {
                appBuildData.RedirectId = jsonObject["redirectId"].Str;
            }
            if (jsonObject.ContainsKey("otherApps"))
            {
                var otherApps = jsonObject["otherApps"].Array;
                appBuildData.OtherApps = otherApps.Select(a => a.Str).ToList();
            }
            if (jsonObject.ContainsKey("relatedApps"))
            {
                var relatedApps = jsonObject["relatedApps"].Array;
                appBuildData.RelatedApps = relatedApps.Select(a => a.Str).ToList();
            }
            if (jsonObject.ContainsKey("analyticsId"))
            {
                appBuildData.AnalyticsId = jsonObject["analyticsId"].Str;
            }
            if (jsonObject.ContainsKey("promo"))
            {
                var promo = jsonObject["promo"].Array;
                appBuildData.Promo = promo.Select(a => a.Str).ToList();
            }
            return appBuildData;
        }
    }
}
