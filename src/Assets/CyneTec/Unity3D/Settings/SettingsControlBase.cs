/*
 * Base for a settings control that holds one value of type T: assigning Value stores it and calls
 * OnChange with it, whereas InitValue stores it without notifying, for setting the starting value.
 */
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Settings
{
    public abstract class SettingsControlBase<T> : MonoBehaviour
    {
        public delegate void SettingsDelegate<TValue>(T value) where TValue : T;
        public SettingsDelegate<T> OnChange;

        private T _value;

        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                if (OnChange != null)
                {
                    OnChange(value);
                }
            }
        }

        public void InitValue(T value)
        {
            _value = value;
        }
    }
}
