/*
 * Categories passed to localizers, such as Numbers for the subtraction settings title.
 */
namespace Assets.Scripts.Localizer
{
    public enum Category
    {
        Numbers,
        Balloons,
        Size
    }
}
