/*
 * Repeats a hint on a DispatcherTimer added to the given object. The first tick comes after the
 * first interval. Each later tick comes after the regular interval plus the duration the hint
 * callback returns. Ticks are counted, and Start or StartWithFirstInterval resets the count.
 */
using System;
using Assets.CyneTec.Unity3D.Timer;
using UnityEngine;

namespace math.Scripts
{
	public class RepeatHint 
	{
		TimeSpan           _firstInterval;
		TimeSpan           _regularInterval;
		Func<TimeSpan>     _actionWithLength;
		DispatcherTimer    _dt;
		readonly int       _maxRepeatCount;
		int                _currentRepeatCount;

		public RepeatHint(GameObject parentGo, TimeSpan firstInterval, TimeSpan regularInterval, int maxRepeatCount, Func<TimeSpan> actionWithLength)
		{
			_firstInterval    = firstInterval;
			_regularInterval  = regularInterval;
			_maxRepeatCount   = maxRepeatCount;
			_actionWithLength = actionWithLength;

			_dt               = parentGo.AddComponent<DispatcherTimer>();
			_dt.IsEnabled     = true;
			_dt.Interval      = firstInterval;
			_dt.DestroyOnDisable = true;
			_dt.StopOnDisable    = true;
			_dt.Tick += (sender, args) =>
				{
					_currentRepeatCount++;
					// Example: with max 3, ticks 1 to 3 run the callback and tick 4 stops the
					// timer.
					if (_currentRepeatCount > _maxRepeatCount)
					{
						_dt.Stop(); _dt.IsLooped = false;
						return;
					}
					
					// Runs the hint, then waits for its length plus the regular gap, e.g. 5 s
					// regular plus a 2 s hint gives 7 s.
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
			_dt.Interval            = firstInterval;
			// Resetting the count lets a stopped hint run its full number of repeats again.
			_currentRepeatCount     = 0;
			_dt.Begin();
		}

		public void Stop()
		{
			_dt.Stop();
		}
	}
}
