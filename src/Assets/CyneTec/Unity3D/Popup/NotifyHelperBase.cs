/*
 * Contract for one popup source in NotifyManager: priority and status steer the selection, and
 * PopUpClosedEvent tells the manager to pick the next popup.
 */
using System;

namespace Assets.CyneTec.Unity3D.Popup
{
	public abstract class NotifyHelperBase
	{
	    /// <summary>
	    /// The manager picks the highest value among helpers ready to show.
	    /// </summary>
	    public int Priority { get; set; }
		public NotifyStatus Status { get; set; }

	    public abstract void Init();
		public abstract bool ShowPopUp();
		public abstract bool NeedShowPopUp { get; }
        public abstract void UnloadResoursesIfNotShowed();

        public event Action PopUpClosedEvent;

		protected virtual void OnPopUpClosedEvent()
		{
			Action popUpClosedEvent = PopUpClosedEvent;
			if (popUpClosedEvent != null)
				popUpClosedEvent();
		}
	}
}
