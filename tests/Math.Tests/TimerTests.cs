/*
 * Checks the hint and countdown timing by advancing engine time with EngineHost.Run or Frame and
 * counting callbacks. RepeatHint drives a DispatcherTimer on its page object, and the tests cover
 * its schedule, play limit, restart and removal when the page is disabled.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Timer;
using math.Scripts;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class TimerTests : EngineTest
    {
        [Fact]
        public void RepeatHint_PlaysAfterTheFirstInterval_ThenAfterRegularPlusHintLength_UpToMaxCount()
        {
            var plays = 0;
            // First interval 1 s, regular interval 2 s, at most two plays. Each play reports a
            // hint of 0.5 s.
            var hint = new RepeatHint(new GameObject("page"), TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2), 2,
                () => { plays++; return TimeSpan.FromSeconds(0.5); });

            // Created but not started: IsEnabled alone does not start the timer.
            EngineHost.Run(3f);
            Assert.Equal(0, plays);

            hint.Start();
            EngineHost.Run(1.1f);
            Assert.Equal(1, plays);
            // The second play is due at 1 + 2 + 0.5 = 3.5 s. At 3.4 s it has not happened, and at
            // 3.6 s it has.
            EngineHost.Run(2.3f);
            Assert.Equal(1, plays);
            EngineHost.Run(0.2f);
            Assert.Equal(2, plays);
            EngineHost.Run(10f);
            Assert.Equal(2, plays);

            // A restart gets the full count again.
            hint.Start();
            EngineHost.Run(1.1f);
            Assert.Equal(3, plays);
        }

        [Fact]
        public void RepeatHint_TimerIsRemovedWhenItsObjectIsDisabled()
        {
            var page = new GameObject("page");
            var plays = 0;
            var hint = new RepeatHint(page, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1), 5, () => { plays++; return TimeSpan.Zero; });
            hint.Start();

            // One inactive frame is enough to remove the timer, and reactivating the page does not
            // add it back.
            page.SetActive(false);
            EngineHost.Frame();
            page.SetActive(true);
            EngineHost.Run(3f);

            Assert.Equal(0, plays);
            Assert.Null(page.GetComponent<DispatcherTimer>());
        }

        [Fact]
        public void LoopedTimer_TicksEveryInterval_UntilStoppedInsideTick()
        {
            // As the child lock countdown: 3, 2, 1 every 700 ms, stopping after showing 1.
            var timer = new GameObject("balloon").AddComponent<DispatcherTimer>();
            timer.Interval = TimeSpan.FromMilliseconds(700);
            timer.IsLooped = true;
            uint seconds = 3;
            var shown = new List<uint>();
            timer.Tick += delegate
            {
                seconds--;
                shown.Add(seconds);
                // Stopping inside the handler ends the loop after two ticks, with 1 as the last
                // value shown.
                if (seconds == 1)
                    timer.Stop();
            };

            timer.Begin();
            // 0.75 s covers only the tick at 0.7 s. The next tick, at 1.4 s, stops the timer, so
            // the remaining time adds nothing.
            EngineHost.Run(0.75f);
            Assert.Equal(new uint[] { 2 }, shown);
            EngineHost.Run(5f);
            Assert.Equal(new uint[] { 2, 1 }, shown);
        }
    }
}
