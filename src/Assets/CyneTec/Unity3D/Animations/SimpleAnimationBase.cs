using System;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>
    /// One child of a Storyboard: maps the time since Begin to a value between From and To and
    /// raises Tick with it every frame.
    /// </summary>
    public abstract class SimpleAnimationBase
    {
        public delegate void AnimationTickEventHandler(object value);

        public event AnimationTickEventHandler Tick;

        public TimeSpan Duration { get; set; }
        /// <summary>
        /// A negative value is a delay: -500 ms starts the animation half a second after Begin.
        /// </summary>
        public TimeSpan BeginTime { get; set; }
        /// <summary>
        /// Runs From to To and back to From, so one run lasts twice Duration.
        /// </summary>
        public bool AutoReverse { get; set; }
        /// <summary>
        /// Loops until the storyboard stops; such an animation never finishes.
        /// </summary>
        public bool RepeatForever { get; set; }
        /// <summary>
        /// Null means linear.
        /// </summary>
        public EasingFunctionBase EasingFunction { get; set; }

        internal bool IsFinished { get; private set; }

        private double _time;

        internal void Reset()
        {
            _time = 0;
            IsFinished = false;
        }

        /// <summary>
        /// Moves the animation on by the given seconds and ticks the value for the new time. The
        /// last tick of a run gives exactly To (From with AutoReverse).
        /// </summary>
        internal void Advance(double seconds)
        {
            if (IsFinished)
                return;

            _time += seconds;
            var local = _time + BeginTime.TotalSeconds;
            if (local < 0)
                return;

            var duration = Duration.TotalSeconds;
            var runLength = AutoReverse ? 2 * duration : duration;
            if (!RepeatForever && local >= runLength)
            {
                local = runLength;
                IsFinished = true;
            }
            else if (runLength > 0)
            {
                local %= runLength;
            }

            // 0..1 going forward, 1..2 coming back.
            var progress = duration > 0 ? local / duration : 1;
            if (progress > 1)
                progress = 2 - progress;
            if (EasingFunction != null)
                progress = EasingFunction.Ease(progress);

            if (Tick != null)
                Tick(GetValue((float)progress));
        }

        /// <summary>
        /// The value at the eased progress: 0 is From, 1 is To (eases may overshoot either).
        /// </summary>
        protected abstract object GetValue(float progress);
    }
}
