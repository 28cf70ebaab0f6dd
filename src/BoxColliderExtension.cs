using UnityEngine;
using CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;

// ReSharper disable once CheckNamespace
public enum BoxColliderExtension
{
    /// <summary>
    /// Ways a box collider may be extended.
    /// </summary>
    None,
    Equally,
    FillCorner,
    EquallyAndFillCorner
};
