namespace Assets.Scripts.Localizer
{
    /// <summary>
    /// Чем мы будем локализировать. Тут указывается наличие объекта локализации
    /// </summary>
    public enum SerializeType
    {
        Int,
        Boolean,
        Color,
        Object,
        Vector2,
        Vector3,
        Vector4,
        Float,
        String, 
        Enum,
        Curve
    }
}
