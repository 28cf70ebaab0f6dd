/*
 * Groups localizer entries by exercise theme: numbers, balloons, and size.
 */
namespace math.Scripts.Localizer {
	public enum Category {
		Numbers,
		Balloons,
		Size,
	}
}
