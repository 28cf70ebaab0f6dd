// ReSharper disable once CheckNamespace
public enum Position
{
    /// <summary>
    /// Screen anchor positions used for the home and repeat buttons.
    /// </summary>
    LeftTop,
    RightTop,
    LeftBottom,
    RightBottom,
    LeftMiddle,
    RightMiddle
};
