using System;
using System.Collections;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Loading
{
    /// <summary>
    /// The loading page drawn over the pages: at start until the start page has loaded, and
    /// during a navigation of the LoadingPage type, which swaps the pages behind it.
    /// </summary>
    public abstract class LoadingPageSplashScreenBase : MonoBehaviour
    {
        private Action _onRenderFirstly;

        /// <summary>
        /// Runs once, at the end of the frame it was set in, so the loading page has been drawn
        /// before the action changes what lies behind it. Set it while the page is active.
        /// </summary>
        public Action OnRenderFirstly
        {
            set
            {
                _onRenderFirstly = value;
                StartCoroutine(RenderFirstly());
            }
        }

        /// <summary>
        /// Shows the loading page over the pages; the start of the app hides it again.
        /// </summary>
        public virtual void Init()
        {
            gameObject.SetActive(true);
        }

        private IEnumerator RenderFirstly()
        {
            yield return new WaitForEndOfFrame();
            var action = _onRenderFirstly;
            _onRenderFirstly = null;
            if (action != null) action();
        }
    }
}
