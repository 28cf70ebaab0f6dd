/*
 * Contract for a child-lock banner MonoBehaviour: show it on a lockable button, reattach or
 * restart it on a button, and finish it.
 */
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.ChildLock
{
    public abstract class UIChildLockBannerBase : MonoBehaviour
    {
        public abstract void Show(UIButtonLockableBase button);

        public abstract void Reattach(UIButtonLockableBase button);

        public abstract void Restart(UIButtonLockableBase button);

        public abstract void Finish();
    }
}
