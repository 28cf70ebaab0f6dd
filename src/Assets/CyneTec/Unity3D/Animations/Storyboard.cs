using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>
    /// Runs its Children in parallel on the game's frame time (Time.deltaTime, so scaled time);
    /// order them with a negative BeginTime. When every non-repeating child is done it raises
    /// Completed once and stops. It then drops the finished children and the Completed handlers,
    /// so a storyboard that is reused starts clean on the next Begin; Stop drops the handlers too.
    /// </summary>
    public class Storyboard : MonoBehaviour
    {
        private bool _isRunning;

        public List<SimpleAnimationBase> Children { get; private set; } = new List<SimpleAnimationBase>();

        /// <summary>
        /// Stop also removes the component. Set false to keep and reuse it.
        /// </summary>
        public bool IsDestroyOnStop { get; set; } = true;

        public event EventHandler Completed;

        /// <summary>
        /// Starts every child from its beginning; the first values come with the next Update.
        /// </summary>
        public void Begin()
        {
            foreach (var child in Children)
                child.Reset();
            _isRunning = true;
        }

        public void Stop()
        {
            _isRunning = false;
            Completed = null;
            if (IsDestroyOnStop)
                Destroy(this);
        }

        private void Update()
        {
            if (!_isRunning)
                return;

            foreach (var child in Children)
                child.Advance(Time.deltaTime);

            // A storyboard of repeating children only runs until it is stopped.
            if (!_isRunning || !Children.Exists(c => !c.RepeatForever)
                || Children.Exists(c => !c.RepeatForever && !c.IsFinished))
                return;

            _isRunning = false;
            Children.RemoveAll(c => c.IsFinished);
            // Taken off before raising, so a handler may add a child and a handler and Begin again.
            var handler = Completed;
            Completed = null;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
