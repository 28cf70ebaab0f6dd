using NGUI.Scripts.Internal;

namespace Assets.CyneTec.Unity3D.Strip
{
    /// <summary>
    /// A strip item as wide as its widget (the theme tile's picture, say).
    /// </summary>
    public class StripItem : StripItemBase
    {
        public UIWidget Widget;

        public override float Width
        {
            get { return Widget.width; }
        }
    }
}
