using Assets.CyneTec.Unity3D.Pages;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    /// <summary>
    /// A plain NGUI button: a tap (NGUI's OnClick message) raises Click.
    /// </summary>
    public class UIButtonSimple : UIButtonSimpleBase
    {
        protected virtual void OnClick()
        {
            HandleUsersAction();
        }

        protected virtual void OnPress(bool isDown)
        {
        }
    }
}
