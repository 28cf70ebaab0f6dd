/*
 * Checks the order in which NotifyManager shows and unloads its notifies. It uses FakeNotify
 * subclasses that write each show and unload into one shared list and set, through flags, whether
 * they need showing and whether showing succeeds. Manager builds a manager from tuples of name,
 * priority, status and the two flags, then calls Init. Raising a notify's closed event through
 * Close is what moves the manager on to the next one.
 */
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Popup;
using Xunit;

namespace Math.Tests
{
    public class NotificationsTests
    {
        private class FakeNotify : NotifyHelperBase
        {
            public string Name;
            public bool Need = true;
            public bool Shows = true;
            public List<string> Log;

            public override void Init() { }
            public override bool NeedShowPopUp => Need;
            public override bool ShowPopUp() { Log.Add("show " + Name); return Shows; }
            public override void UnloadResoursesIfNotShowed() { Log.Add("unload " + Name); }
            /// <summary>
            /// Raises the base class's closed event, the step that hands control back to the
            /// manager.
            /// </summary>
            public void Close() => OnPopUpClosedEvent();
        }

        private static (NotifyManager, List<string>, FakeNotify[]) Manager(params (string name, int priority, NotifyStatus status, bool need, bool shows)[] items)
        {
            var log = new List<string>();
            var manager = new NotifyManager();
            var notifies = new List<FakeNotify>();
            foreach (var i in items)
            {
                var n = new FakeNotify { Name = i.name, Priority = i.priority, Status = i.status, Need = i.need, Shows = i.shows, Log = log };
                notifies.Add(n);
                manager.Notifies.Add(n);
            }
            manager.Init();
            return (manager, log, notifies.ToArray());
        }

        [Fact]
        public void ShowsByPriorityRequiredFirstAndOnlyOneOptional()
        {
            // Required check (50) is shown first, idle (30) does not need showing, then news (20)
            // is shown before rate (10).
            var (manager, log, n) = Manager(
                ("rate", 10, NotifyStatus.Optional, true, true),
                ("check", 50, NotifyStatus.Required, true, true),
                ("idle", 30, NotifyStatus.Optional, false, true),
                ("news", 20, NotifyStatus.Optional, true, true));

            manager.ShowPopUps();
            manager.ShowPopUps(); // the public call runs once
            Assert.Equal(new[] { "show check" }, log);
            // PopUpIsShowing is static, so it reflects all managers and not only this one.
            Assert.True(NotifyManager.PopUpIsShowing);

            n[1].Close();
            Assert.Equal(new[] { "show check", "show news" }, log);

            // One optional pop-up in a row: the rest only unload.
            n[3].Close();
            // After one optional pop-up the remaining notifies, rate and idle, are only unloaded,
            // in that order.
            Assert.Equal(new[] { "show check", "show news", "unload rate", "unload idle" }, log);
            Assert.False(NotifyManager.PopUpIsShowing);
        }

        [Fact]
        public void FailedShowMovesOnToTheNext()
        {
            // news reports a failed show, so rate is tried at once without waiting for a close.
            var (manager, log, _) = Manager(
                ("news", 20, NotifyStatus.Optional, true, false),
                ("rate", 10, NotifyStatus.Optional, true, true));

            manager.ShowPopUps();

            Assert.Equal(new[] { "show news", "show rate" }, log);
        }
    }
}
