using System;
using System.Collections;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.SplashScreen
{
    /// <summary>
    /// The logo shown at launch. StartHide keeps it for ShowSeconds, then raises StartHideEvent
    /// (the app starts behind it) and hides it; the subclass destroys it when hidden.
    /// </summary>
    public abstract class SplashScreenPageBase : MonoBehaviour
    {
        public float ShowSeconds = 1;

        public event Action StartHideEvent;

        public void StartHide()
        {
            StartCoroutine(WaitAndHide());
        }

        private IEnumerator WaitAndHide()
        {
            // Waiting also lets the app's Start build the navigation before the event reaches it.
            yield return new WaitForSeconds(ShowSeconds);
            if (StartHideEvent != null) StartHideEvent();
            Hide();
        }

        protected abstract void Hide();
    }
}
