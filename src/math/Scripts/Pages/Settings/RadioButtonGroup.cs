/*
 * Builds a single-choice list for an enum setting. At Start it adds one toggle per member of
 * Value's enum type under ContentList, puts them all in a new NGUI toggle group, and writes Value
 * whenever a toggle turns on. Value must already hold an enum member before Start runs; otherwise
 * an error is logged and nothing is built. Afterwards the background sprite is sized to the
 * toggles' colliders and the list is repositioned.
 */
using Assets.CyneTec.Unity3D.NGUI.Layout;
using Assets.CyneTec.Unity3D.Settings;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using System.Collections.Generic;
using UnityEngine;

namespace math.Scripts.Pages.Settings
{
    public class RadioButtonGroup : SettingsControlBase<System.IComparable> {
        public GameObject RadioButtonPrefab;
        public UIList ContentList;

        private const float ControlScaleHeight = 0.8f;
        private const float ContentPositionCoef = 0.5f;

        /// <summary>
        /// Optional display text per enum member; members without an entry show their ToString
        /// name. It only takes effect if filled before Start.
        /// </summary>
        public Dictionary<System.IComparable, string> RadiobuttonsLabels = new Dictionary<System.IComparable, string>();

        /// <summary>
        /// Keyed by the boxed enum member, which compares by value.
        /// </summary>
        private readonly Dictionary<System.IComparable, UIToggle> _valueCheckboxesMap = new Dictionary<System.IComparable, UIToggle>();
        /// <summary>
        /// Shared by all groups, so each group gets its own group id; NGUI toggles sharing a group
        /// id exclude each other.
        /// </summary>
        private static int _lastGroupIndex = 1;

        private void Start()
        {
            if (Value == null)
            {
                Debug.LogError("Value of SettingsRadioButtonGroup can not be null.");
                return;
            }
            if (!(Value is System.Enum))
            {
                Debug.LogError("Value.GetType() of SettingsRadioButtonGroup must be Enum.");
                return;
            }

            var values = System.Enum.GetValues(Value.GetType());

            var groupId = _lastGroupIndex++;
            for (var i = 0; i < values.Length; i++)
            {
                var enumValue = (System.IComparable)values.GetValue(i);
                var child = NGUITools.AddChild(ContentList.gameObject, RadioButtonPrefab);

                UIToggle uiCheckbox = child.GetComponent<UIToggle>();
                uiCheckbox.group = groupId;
                _valueCheckboxesMap.Add(enumValue, uiCheckbox);

                var value = enumValue;
                // Only the toggle that turns on writes Value; the one turning off in the same
                // group change is ignored.
                uiCheckbox.onChange.Add(new EventDelegate(() =>
                {
                    if (uiCheckbox.value)
                    {
                        Value = value;
                    }
                }));

                // Toggles for members other than the current Value start unchecked, leaving only
                // the matching toggle as it came from the prefab.
                if (!Value.Equals(value))
                {
                    uiCheckbox.value = false;
                }

                UILabel lbl = uiCheckbox.gameObject.GetComponentInChildren<UILabel>();
                if (lbl != null)
                {
                    var labelText = value.ToString();
                    if (RadiobuttonsLabels.ContainsKey(value))
                    {
                        labelText = RadiobuttonsLabels[value];
                    }
                    lbl.text = labelText;
                    child.name = (i + 1) + ". " + labelText;
                }
            }

            float totalHeight = 0, maxWidth = 0;
            for (int i = 0; i < ContentList.gameObject.transform.childCount; i++)
            {
                Transform child = ContentList.gameObject.transform.GetChild(i);
                // Every child under ContentList gets its index prefixed again, so the first toggle
                // ends up named "0. 1. " followed by its label.
                child.name = i + ". " + child.name;
                BoxCollider boxCollider = child.GetComponent<BoxCollider>();
                if (boxCollider != null)
                {
                    // Heights add up and the width takes the widest collider: three toggles 40
                    // high, the widest 200 across, give a 200 by 120 size.
                    totalHeight += boxCollider.size.y;
                    float width = boxCollider.size.x;
                    if (width > maxWidth)
                    {
                        maxWidth = width;
                    }
                }
            }

            SetSize(new Vector3(maxWidth, totalHeight));
            ContentList.OnReposition();
        }

        private void SetSize(Vector3 size)
        {
            UISprite background = gameObject.GetComponent<UISprite>();
            background.width = (int) size.x;
            // The background is 80% of the summed height, and the list is shifted left by half the
            // width and up by half the height less 30. A 200 by 120 size gives a 200 by 96
            // background with the list at (-100, 30).
            background.height = (int) (size.y*ControlScaleHeight);
            ContentList.transform.localPosition = new Vector3(-size.x*ContentPositionCoef, size.y*ContentPositionCoef - 30, -0.5f);
        }
    }
}
