/// <summary>
/// Ways a box collider may be extended.
/// </summary>
// ReSharper disable once CheckNamespace
public enum BoxColliderExtension
{
    None,
    Equally,
    FillCorner,
    EquallyAndFillCorner
};
