using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Timer
{
    /// <summary>
    /// Raises Tick once Interval has passed since Begin, counted on the game's frame time
    /// (Time.deltaTime, so scaled time). A looped timer then counts again; otherwise it stops.
    /// Tick may call Stop, Begin or set IsLooped and Interval; what it sets is kept.
    /// </summary>
    public class DispatcherTimer : MonoBehaviour
    {
        private bool _isRunning;
        private double _elapsedSeconds;

        public TimeSpan Interval { get; set; }
        public bool IsLooped { get; set; }
        /// <summary>
        /// A gate on counting: a running timer waits while it is false. It does not start the timer.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// Stop when the object is disabled, so enabling it again does not resume the count.
        /// </summary>
        public bool StopOnDisable { get; set; }
        /// <summary>
        /// Remove this component when the object is disabled.
        /// </summary>
        public bool DestroyOnDisable { get; set; }

        public event EventHandler Tick;

        /// <summary>
        /// Starts counting from zero, also when already running.
        /// </summary>
        public void Begin()
        {
            _elapsedSeconds = 0;
            _isRunning = true;
        }

        public void Stop()
        {
            _isRunning = false;
        }

        private void Update()
        {
            if (!_isRunning || !IsEnabled)
                return;

            _elapsedSeconds += Time.deltaTime;
            if (_elapsedSeconds < Interval.TotalSeconds)
                return;

            // Decided before raising Tick, so Stop, Begin or IsLooped inside Tick win.
            _elapsedSeconds -= Interval.TotalSeconds;
            _isRunning = IsLooped;
            if (Tick != null)
                Tick(this, EventArgs.Empty);
        }

        private void OnDisable()
        {
            if (StopOnDisable)
                Stop();
            if (DestroyOnDisable)
                Destroy(this);
        }
    }
}
