/*
 * Balloon-count options whose underlying values equal the count: 2, 3 or 4.
 */
namespace math.Scripts.Pages.Settings {
	public enum EnumCountBalloons {
		Balloons2 = 2,
		Balloons3 = 3,
		Balloons4 = 4
	}
}
