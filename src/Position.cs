/// <summary>
/// Screen anchor positions used for the home and repeat buttons.
/// </summary>
// ReSharper disable once CheckNamespace
public enum Position
{
    LeftTop,
    RightTop,
    LeftBottom,
    RightBottom,
    LeftMiddle,
    RightMiddle
};
