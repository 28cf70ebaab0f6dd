/*
 * Counting ranges offered as setting choices, numbered one to three explicitly rather than by
 * their bounds.
 */
namespace Assets.Scripts.Pages.Settings
{
    public enum EnumCountingRange
    {
        From1To5 = 1,
        From5To10 = 2,
        From1To10 = 3
    }
}
