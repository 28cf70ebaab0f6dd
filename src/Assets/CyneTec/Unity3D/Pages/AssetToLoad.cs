/*
 * Serializable Inspector data: an asset path, a list of ObjectToAttach entries and extra scene
 * objects. The loaded texture and the foldout state are hidden from the Inspector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages
{
    [Serializable]
    public class ObjectToAttach
    {
        public UnityEngine.Component Component;
        public string FieldName;
        public List<bool> PositionsInCollection;
        public string SpriteName;
        public Material Material;
    }

    [Serializable]
    public class AssetToLoad
    {
        public string Path;

        [HideInInspector]
        public Texture LoadedTexture;

        [HideInInspector]
        public bool IsExpandedInInspector;

        public List<ObjectToAttach> ObjectsToLoading = new List<ObjectToAttach>();
        public List<GameObject> AdditionalSceneObjects = new List<GameObject>();

        public string PathWithoutExtension
        {
            get
            {
                // Rebuilds the path without its extension and with forward slashes, so
                // "Art/Icons/star.png" becomes "Art/Icons/star". With no directory part,
                // GetDirectoryName returns an empty string, so "star.png" becomes "/star".
                var pathWithoutExt = System.IO.Path.GetDirectoryName(Path) + "/" + System.IO.Path.GetFileNameWithoutExtension(Path);
                var pathWithSlashes = pathWithoutExt.Replace(System.IO.Path.DirectorySeparatorChar, '/');
                return pathWithSlashes;
            }
        }
    }
}
