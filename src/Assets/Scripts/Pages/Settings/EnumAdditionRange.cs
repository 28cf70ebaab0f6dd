/*
 * Addition ranges offered in settings, where each value equals the range's upper bound.
 */
namespace Assets.Scripts.Pages.Settings
{
    public enum EnumAdditionRange
    {
        From0To5 = 5,
        From0To10 = 10,
    }
}
