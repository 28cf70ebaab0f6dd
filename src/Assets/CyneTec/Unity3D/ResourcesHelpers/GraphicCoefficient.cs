/*
 * Reads the "scaleCoeff" number from a JSON TextAsset under Resources and returns 1 when the path
 * has no "Resources/" segment or the asset is missing. The path is given as a project file path
 * and turned into a Resources-relative name without an extension.
 */
using System;

namespace Assets.CyneTec.Unity3D.ResourcesHelpers
{
    using Boomlagoon.JSON;
    using System.Globalization;
    using System.IO;
    using UnityEngine;

    public static class GraphicCoefficient
    {
        public const string DefaultJsonPath = "./Assets/Resources/ScalingRules.json";
        
        public static float GetCoefficient()
        {
            return GetCoefficient(DefaultJsonPath);
        }

        public static float GetCoefficient(string jsonPath)
        {
            // The search is case-sensitive and finds the first occurrence.
            var resourcesIndex = jsonPath.IndexOf("Resources/");
            
            if (resourcesIndex<0) 
            {
                Debug.LogError("GraphicCoefficient.GetCoefficient:Insert correct path for jsonPath.");	
                return 1f;
            }
            
            // Example: "./Assets/Resources/ScalingRules.json" gives "ScalingRules.json", then
            // directory "" and name "ScalingRules", so Resources.Load gets "ScalingRules".
            // Backslashes from Windows path handling are turned into "/".
            var resourcesRelPath = jsonPath.Substring(resourcesIndex + "Resources/".Length);
            var resourcesRelDir = Path.GetDirectoryName(resourcesRelPath);
            var resourcesRelFileNoExt = Path.GetFileNameWithoutExtension(resourcesRelPath);
            var resourcesRelPathNoExt = Path.Combine(resourcesRelDir, resourcesRelFileNoExt).Replace("\\","/");
            
            var file = Resources.Load<TextAsset>(resourcesRelPathNoExt);

            if (file == null)
            {
                return 1f;
            }

            var jsonText = file.text;
            var jsonObject = JSONObject.Parse(jsonText);
            var jsonValueText = jsonObject.GetString("scaleCoeff");
            // The fixed "." separator parses "1.5" as 1.5 whatever the device culture is.
            return float.Parse(jsonValueText,
                new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = "," });
        }
    }
}
