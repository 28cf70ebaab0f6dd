namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// A page that plays a sequence of tasks; the next and previous task buttons step through it.
    /// </summary>
    public abstract class GamePageBase : NavigationControl
    {
        public abstract void NextTask();

        public abstract void PrevTask();
    }
}
