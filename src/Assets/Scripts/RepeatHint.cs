/*
 * Runs a hint action repeatedly on a timer component added to the given game object. The first run
 * comes after a first delay. Each later run comes after the regular delay plus the length that the
 * previous run reported, until the action has run the maximum number of times. Start and
 * StartWithFirstInterval reset the count and start the timer, and Stop halts it.
 */
using System;
using Assets.CyneTec.Unity3D.Timer;
using UnityEngine;

namespace Assets.Scripts
{
    public class RepeatHint
    {

        private TimeSpan _firstInterval, _regularInterval;
        private Func<TimeSpan> _actionWithLength;
        private DispatcherTimer _dt;
        private readonly int _maxRepeatCount;
        private int _currentRepeatCount;

        public RepeatHint(GameObject parentGo, TimeSpan firstInterval, TimeSpan regularInterval, int maxRepeatCount, Func<TimeSpan> actionWithLength)
        {
            _firstInterval = firstInterval;
            _regularInterval = regularInterval;
            _maxRepeatCount = maxRepeatCount;
            _actionWithLength = actionWithLength;
            _dt = parentGo.AddComponent<DispatcherTimer>();
            _dt.IsEnabled = true;
            _dt.Interval = firstInterval;
            _dt.DestroyOnDisable = true;
            _dt.StopOnDisable = true;
            // Each tick counts one run. Once the count passes the maximum, the timer is stopped
            // and unlooped, so with a maximum of 30 the action runs on ticks 1 to 30 and tick 31
            // only stops.
            _dt.Tick += (sender, args) =>
            {
                _currentRepeatCount++;
                if (_currentRepeatCount > _maxRepeatCount)
                {
                    _dt.Stop();
                    _dt.IsLooped = false;
                    return;
                }
                // The next wait is the regular interval plus the length returned by the action, so
                // 5 s plus a reported 5 s gives 10 s between runs.
                _dt.Interval = _regularInterval + _actionWithLength();
                _dt.Stop();
                _dt.Begin();
                _dt.IsLooped = true;
            };
        }

        public void Start()
        {
            StartWithFirstInterval(_firstInterval);
        }

        public void StartWithFirstInterval(TimeSpan firstInterval)
        {
            _dt.Interval = firstInterval;
            // Resetting the count gives a restarted hint its full number of runs again.
            _currentRepeatCount = 0;
            _dt.Begin();
        }

        public void Stop()
        {
            _dt.Stop();
        }
    }
}
