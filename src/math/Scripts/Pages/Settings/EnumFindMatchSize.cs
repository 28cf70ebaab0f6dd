/*
 * Grid sizes encode AxB as A*10+B, so Size4X3 is 4*10+3 = 43.
 */
namespace math.Scripts.Pages.Settings {
	public enum EnumFindMatchSize {
		Size3X2 = 3 * 10 + 2,
		Size4X2 = 4 * 10 + 2,
		Size4X3 = 4 * 10 + 3,
		Size4X4 = 4 * 10 + 4,
		Size5X4 = 5 * 10 + 4
	}
}
