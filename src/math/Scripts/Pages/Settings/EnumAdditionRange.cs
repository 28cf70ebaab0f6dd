/*
 * Addition ranges whose underlying value is the upper bound, 5 or 10.
 */
namespace math.Scripts.Pages.Settings {
	public enum EnumAdditionRange {
		From0To5 = 5,
		From0To10 = 10
	}
}
