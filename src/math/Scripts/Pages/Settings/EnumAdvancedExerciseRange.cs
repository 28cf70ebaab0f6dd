/*
 * Advanced-exercise ranges; each underlying value is the upper bound, from 5 to 100.
 */
namespace math.Scripts.Pages.Settings {
	public enum EnumAdvancedExerciseRange {
		From0To5 = 5,
		From0To10 = 10,
		From0To15 = 15,
		From0To20 = 20,
		From0To50 = 50,
		From0To100 = 100,
	}
}
