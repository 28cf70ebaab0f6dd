/*
 * Handles NGUI button events in one of two modes, chosen by UseChildLock. Without it, each click
 * goes straight to HandleUsersAction. With it, clicks are ignored and press-and-hold is used
 * instead. A press while no button is held stores this object in _pressedButton, starts
 * _unlockTimer and calls TuneBanner. Releasing the same button, or dragging off it, stops the
 * timer and finishes the banner.
 */
using Assets.CyneTec.Unity3D.Pages;
using NGUI.Scripts.UI;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    public class UIButtonLockable : UIButtonLockableBase
    {
		protected virtual void OnClick()
		{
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

        protected virtual void OnPress(bool isDown)
        {
	        if (!UseChildLock)
	        {
		        return;
	        }
	        if (isDown)
	        {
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

        protected override void Press()
        {
	        _pressedButton = gameObject;
	        _unlockTimer.Begin();

	        TuneBanner();
        }

        protected override void Unpress()
        {
	        _pressedButton = null;

	        if (_unlockTimer != null)
	        {
		        _unlockTimer.Stop();
	        }

	        FinishBanner();
        }

        /// <summary>
        /// The banner is finished, and any UIStretch enabled again, only by the button that owns
        /// the visible banner.
        /// </summary>
        protected override void FinishBanner()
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
	}
}
