/*
 * Balloon counts from two to four; each value is the count itself and is compared as text with
 * button labels.
 */
namespace Assets.Scripts.Pages.Settings
{
    public enum EnumCountBalloons
    {
        Balloons2 = 2,
        Balloons3 = 3,
        Balloons4 = 4
    }
}
