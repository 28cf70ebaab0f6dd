/*
 * Grid sizes offered as a setting, each given its own explicit value.
 */
namespace Assets.Scripts.Pages.Settings
{
    public enum EnumFindMatchSize
    {
        Size3X2 = 32,
        Size4X2 = 42,
        Size4X3 = 43,
        Size4X4 = 44,
        Size5X4 = 54,
    }
}
