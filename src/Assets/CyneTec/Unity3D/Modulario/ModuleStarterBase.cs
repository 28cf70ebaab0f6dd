using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Modulario
{
    /// <summary>
    /// The asset the host app starts a module with.
    /// </summary>
    public abstract class ModuleStarterBase : ScriptableObject
    {
        /// <summary>
        /// The asset bundles the host loads for the module's exercise; the parameters are the
        /// exercise's settings from the host.
        /// </summary>
        public abstract List<string> GetModuleAssetBundles(string appName, string exerciseName, JSONObject parameters);
    }
}
