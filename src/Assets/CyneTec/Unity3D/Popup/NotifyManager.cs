/*
 * Picks queued popups and shows them one at a time. ShowPopUps takes the highest-priority helper
 * that wants to show, removes it from Notifies and shows it; if that helper fails, the method
 * calls itself to try the next. When a popup closes, the handler added in Init triggers the next
 * pick. Optional popups are capped by a counter, and when no more popups are shown the remaining
 * helpers unload their resources.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.CyneTec.Unity3D.Popup
{
    public class NotifyManager
    {
        public List<NotifyHelperBase> Notifies = new List<NotifyHelperBase>();
        protected const int MaxOptionalSequentCount = 1;
        protected bool _isFirstPopupShown;
        /// <summary>
        /// Starts at the cap, so one optional popup is allowed; after one optional show it is 2, 2
        /// &lt;= 1 fails, and no further popups show until ResetShowsCounter.
        /// </summary>
        protected int _showedOptionalSequentallyCount = MaxOptionalSequentCount;
        public static bool PopUpIsShowing { get; protected set; }

        public void ResetShowsCounter()
        {
            _showedOptionalSequentallyCount = MaxOptionalSequentCount;
        }

        public void Init()
        {
            ResetShowsCounter();
            foreach (NotifyHelperBase notify in Notifies)
            {
                notify.Init();
                notify.PopUpClosedEvent += delegate
                {
                    PopUpIsShowing = false;
                    ShowPopUps(false);
                };
            }
        }

        public void ShowPopUps()
        {
            ShowPopUps(true);
        }

        public virtual void ShowPopUps(bool runOnlyOnce)
        {
            // The public overload passes true, so only its first call does anything; close
            // handlers and retries pass false.
            if (_isFirstPopupShown && runOnlyOnce)
                return;

            _isFirstPopupShown = true;

            var notifyItem = Notifies.Where(notify => notify.NeedShowPopUp)
                                     .OrderBy(notify => notify.Priority)
                                     .LastOrDefault();

            if (notifyItem != null && _showedOptionalSequentallyCount <= MaxOptionalSequentCount)
            {
                // Removed before showing, so the recursive call below cannot pick it again and the
                // recursion ends.
                Notifies.Remove(notifyItem);
                if (notifyItem.ShowPopUp())
                {
                    PopUpIsShowing = true;
                    // if optional increase counter
                    if (notifyItem.Status == NotifyStatus.Optional)
                        _showedOptionalSequentallyCount++;
                }
                else
                {
                    PopUpIsShowing = false;
                    ShowPopUps(false);
                }
            }
            else
            {
                UnloadUnshowedResources();
            }
        }

        protected void UnloadUnshowedResources()
        {
            foreach (NotifyHelperBase notify in Notifies)
            {
                notify.UnloadResoursesIfNotShowed();
            }
        }
    }
}
