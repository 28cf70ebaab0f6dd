/*
 * Advanced exercise ranges from 0–5 up to 0–100, where each value equals its upper bound.
 */
namespace Assets.Scripts.Pages.Settings
{
    public enum EnumAdvancedExerciseRange
    {
        From0To5 = 5,
        From0To10 = 10,
        From0To15 = 15,
        From0To20 = 20,
        From0To50 = 50,
        From0To100 = 100
    }
}
