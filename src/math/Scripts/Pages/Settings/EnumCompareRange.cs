/*
 * Comparison ranges starting at 1; each underlying value is the upper bound, up to 99.
 */
namespace math.Scripts.Pages.Settings {
	public enum EnumCompareRange {
		From1To10 = 10,
		From1To20 = 20,
		From1To50 = 50,
		From1To99 = 99
	}
}
