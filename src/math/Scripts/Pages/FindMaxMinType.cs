/*
 * Selects the min or the max variant of the find-max-min exercise.
 */
namespace math.Scripts.Pages
{
	public enum FindMaxMinType
	{
		min,
		max
	}
}
