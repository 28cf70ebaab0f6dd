// Stands in for the NGUI toolkit: the toggle (check box or radio button).
using System.Collections.Generic;
using NGUI.Scripts.Internal;

namespace NGUI.Scripts.Interaction
{
    /// <summary>An on/off switch; enabled toggles sharing a non-zero group are exclusive.</summary>
    public class UIToggle : UnityEngine.MonoBehaviour
    {
        private static readonly List<UIToggle> Active = new List<UIToggle>();

        public int group;
        public List<EventDelegate> onChange = new List<EventDelegate>();
        public bool isOn; // the state, a field so that prefab clones keep it

        /// <summary>A change turns the group's other toggles off (destroyed ones dropped), then raises onChange.</summary>
        public bool value
        {
            get { return isOn; }
            set
            {
                if (isOn == value)
                    return;
                isOn = value;
                Active.RemoveAll(t => t == null);
                if (value && group != 0)
                    foreach (var other in Active.ToArray())
                        if (other != this && other.group == group)
                            other.value = false;
                foreach (var d in onChange.ToArray())
                    d.Execute();
            }
        }

        private void OnEnable()
        {
            Active.Add(this);
        }

        private void OnDisable()
        {
            Active.Remove(this);
        }

        /// <summary>A click switches a lone toggle and turns a grouped one on.</summary>
        private void OnClick()
        {
            value = group != 0 || !value;
        }
    }
}
