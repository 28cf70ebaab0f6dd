using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Audio;
using Assets.CyneTec.Unity3D.ChildLock;
using Assets.CyneTec.Unity3D.Timer;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// A button that, with UseChildLock on, fires only after being held for UnlockHoldMilliseconds,
    /// showing a banner while held.
    /// </summary>
    public class UIButtonLockable : UIButtonSimple
    {
        #region fields&properties
		public int UnlockHoldMilliseconds = 2000;
	    public bool UseChildLock = false;
		public GameObject ChildLockPrefab;
        public bool ShowBanner = true;
		public Vector2 ChildLockBannerShift = new Vector2();

		public GameObject ChildLockParentPanel = null;

        private DispatcherTimer _unlockTimer;

        /// <summary>
        /// These fields are static so only one button can be held and only one banner exists across
        /// all lockable buttons.
        /// </summary>
        private static UIChildLockBannerBase _currentBanner = null;
        private static GameObject _ownerOfBanner = null;
        private static GameObject _pressedButton = null;

		#endregion

        protected virtual void Start()
        {
	        if (!UseChildLock)
	        {
		        return;
	        }
	        if (ChildLockPrefab == null)
			{
				ChildLockPrefab = ApplicationBase.Current.ChildLockPrefab;
			}
			// With no panel set, the banner parent is the nearest ancestor page; if none is found
			// Start returns before creating the timer.
			if(ChildLockParentPanel == null)
			{
				PageBase page;
                var parent = gameObject;
				do
				{
					var parentTransform = parent.transform.parent;
					if (parentTransform == null)
					{
						return;
					}
					parent = parentTransform.gameObject;
				} while ((page = parent.GetComponent<PageBase>()) == null);
				ChildLockParentPanel = page.gameObject;
			}

	        _unlockTimer = gameObject.GetComponent<DispatcherTimer>() ?? gameObject.AddComponent<DispatcherTimer>();
	        // Holding for the whole interval, 2000 ms by default, fires the action once, then
	        // stops the timer and removes the banner.
	        _unlockTimer.Interval = new TimeSpan(0, 0, 0, 0, UnlockHoldMilliseconds);
	        _unlockTimer.Tick += (sender, e) =>
		        {
			        HandleUsersAction();
			        _unlockTimer.Stop();
			        DestroyBanners();
		        };
        }

        /// <summary>
        /// A button hidden mid-press, for example by a page change, must not leave the shared press
        /// or banner behind.
        /// </summary>
        protected override void OnDisable()
        {
	        if (!UseChildLock)
	        {
		        return;
	        }
	        Unpress();
            DestroyBanners();
        }

        /// <summary>
        /// Losing focus cancels a hold so the action cannot fire after the app comes back.
        /// </summary>
        private void OnApplicationFocus(bool focusStatus)
        {
	        if (!UseChildLock)
	        {
		        return;
	        }
	        if (!focusStatus)
	        {
		        Unpress();
		        DestroyBanners();
	        }
        }

		protected override void OnClick()
		{
			// With the lock on, a plain click does nothing; only the timer runs the action.
			if(UseChildLock) return;
            HandleUsersAction();
		}

		protected void OnDragOut()
		{
			if(!UseChildLock) return;
			if (gameObject == _pressedButton)
			{
				Unpress();
			}
		}

        protected override void OnPress(bool isDown)
        {
	        if (!UseChildLock)
	        {
		        return;
	        }
	        if (isDown)
	        {
		        // A second button pressed while one is held is ignored.
		        if (_pressedButton == null)
		        {
			        Press();
		        }
	        }
	        else
	        {
		        // Release
		        if (_pressedButton == gameObject)
		        {
			        Unpress();
		        }
	        }
        }

        private void Press()
        {
	        _pressedButton = gameObject;
	        _unlockTimer.Begin();

	        TuneBanner();
        }

        private void TuneBanner()
        {
	        // banner not visible
	        if (_currentBanner == null && ShowBanner)
	        {
		        _currentBanner = NGUITools.AddChild(ChildLockParentPanel, ChildLockPrefab).GetComponent<UIChildLockBannerBase>();
		        _currentBanner.Show(this);
				_currentBanner.gameObject.layer = ChildLockPrefab.layer;
	        }
	        // banner visible, but owned by another button
	        else if (_currentBanner != null && _ownerOfBanner != gameObject && ShowBanner)
	        {
		        // The banner is rebuilt if this button uses a different banner type; otherwise the
		        // existing one moves to this button.
		        if (_currentBanner.GetType() != ChildLockPrefab.GetComponent<UIChildLockBannerBase>().GetType())
		        {
			        DestroyBanners();
			        _currentBanner =
				        NGUITools.AddChild(ChildLockParentPanel, ChildLockPrefab).GetComponent<UIChildLockBannerBase>();
			        _currentBanner.Show(this);
		        }
		        else
		        {
			        _currentBanner.Reattach(this);
		        }
	        }
	        // banner visible and owned by current button
	        else if (_currentBanner != null && _ownerOfBanner == gameObject)
	        {
		        _currentBanner.Restart(this);
	        }

            // The button that last pressed becomes the banner owner in every branch.
            _ownerOfBanner = gameObject;
        }

        private void Unpress()
        {
	        _pressedButton = null;

	        if (_unlockTimer != null)
	        {
		        _unlockTimer.Stop();
	        }

	        FinishBanner();
        }

        private void FinishBanner()
        {
			// banner visible and owned by current button
	        if (_currentBanner != null && _ownerOfBanner == gameObject)
	        {
				if(GetComponent<UIStretch>() != null)
				{
					GetComponent<UIStretch>().enabled = true;
				}

				_currentBanner.Finish();
	        }
        }

        private void DestroyBanners()
        {
	        if (_currentBanner != null)
	        {
		        // Deactivating before Destroy hides the banner in this frame, since Destroy takes
		        // effect only at the end of the frame.
		        NGUITools.SetActive(_currentBanner.gameObject, false);
		        Destroy(_currentBanner.gameObject);
		        _currentBanner = null;
                _ownerOfBanner = null;
	        }
        }

	}
}
