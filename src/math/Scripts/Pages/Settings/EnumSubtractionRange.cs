/*
 * Subtraction ranges whose underlying value is the upper bound: 5, 10 or 20.
 */
namespace math.Scripts.Pages.Settings {
	public enum EnumSubtractionRange {
		From0To5 = 5,
		From0To10 = 10,
		From0To20 = 20
	}
}
