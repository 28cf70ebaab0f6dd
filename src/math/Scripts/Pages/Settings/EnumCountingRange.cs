/*
 * Counting ranges stored as ordinal codes 1 to 3, not as their bounds.
 */
namespace math.Scripts.Pages.Settings {
	public enum EnumCountingRange {
		From1To5 = 1,
		From5To10 = 2,
		From1To10 = 3
	}
}
