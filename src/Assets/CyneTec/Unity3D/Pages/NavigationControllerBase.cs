using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;

namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// What the framework asks of page navigation; the UI toolkit's controller does the
    /// transitions. The page stack is static, so callers may rewrite the history directly.
    /// </summary>
    public abstract class NavigationControllerBase
    {
        public static int CurrentPageIndex;
        public static readonly List<NavigationControl> Pages = new List<NavigationControl>();

        public abstract NavigationControl ActivPage();

        public abstract bool CanGoBack();

        public abstract void NavitageTo(NavigationControl nextPage);

        public abstract void NavitageTo(NavigationControl nextPage, EntryPointBase.LoadPage loadType);

        public abstract void NavitageTo(NavigationControl nextPage, object newPageArgs);

        public abstract void NavitageTo(NavigationControl nextPage, object newPageArgs, EntryPointBase.LoadPage loadType);

        public abstract void GoBack();

        public abstract void GoBack(EntryPointBase.LoadPage loadType);

        public abstract void GoBack(object prevPageArgs, EntryPointBase.LoadPage loadType);

        public abstract void GoToStartPage(EntryPointBase.LoadPage loadType);

        /// <summary>
        /// Called when the app has started. The start page is already shown and navigated to, so
        /// this only finishes its opening and must not load it again.
        /// </summary>
        public abstract void RunStartPage();
    }
}
