/*
 * Subtraction ranges where each value equals the upper bound, matching the labels 0 - 5 through 0
 * - 20.
 */
namespace Assets.Scripts.Pages.Settings
{
    public enum EnumSubtractionRange
    {
        From0To5 = 5,
        From0To10 = 10,
        From0To20 = 20,
    }
}
