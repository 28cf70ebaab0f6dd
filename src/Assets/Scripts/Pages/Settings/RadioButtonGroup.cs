/*
 * Settings radio group built in Start from the enum type of its Value. It creates one toggle per
 * enum member under ContentList. All toggles share a group number unique to this instance, so NGUI
 * keeps at most one on. Turning a toggle on writes its member into Value; labels come from
 * RadiobuttonsLabels or the enum name. Afterwards it sizes the background sprite and places the
 * list from the children's colliders. Value and labels must be set before Start runs.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.Settings;
using UnityEngine;

namespace Assets.Scripts.Pages.Settings
{
    public class RadioButtonGroup : SettingsControlBase<IComparable>
    {
        private const float ControlScaleHeight = 0.8f;

        private const float ContentPositionCoef = 0.5f;

        private readonly Dictionary<IComparable, UIToggle> _valueCheckboxesMap =
            new Dictionary<IComparable, UIToggle>();

        public GameObject RadioButtonPrefab;

        public UIList ContentList;

        /// <summary>
        /// Static counter shared by all instances. Each Start takes the next number, so toggles in
        /// different groups never switch each other off.
        /// </summary>
        private static int _lastGroupIndex = 1;

        public Dictionary<IComparable, string> RadiobuttonsLabels = new Dictionary<IComparable, string>();

        private void Start()
        {
            if (Value == null)
            {
                Debug.LogError("Value of SettingsRadioButtonGroup can not be null.");
                return;
            }

            if (!(Value is Enum))
            {
                Debug.LogError("Value.GetType() of SettingsRadioButtonGroup must be Enum.");
                return;
            }

            // Enum.GetValues returns members sorted by underlying value, which fixes the toggle
            // order.
            var enumValues = Enum.GetValues(Value.GetType());
            var groupIndex = _lastGroupIndex++;

            for (var i = 0; i < enumValues.Length; i++)
            {
                var valueObject = (IComparable)enumValues.GetValue(i);

                var checkBoxObject = NGUITools.AddChild(ContentList.gameObject, RadioButtonPrefab);
                var uiCheckbox = checkBoxObject.GetComponent<UIToggle>();
                uiCheckbox.group = groupIndex;

                _valueCheckboxesMap.Add(valueObject, uiCheckbox);

                // Each change delegate captures the member belonging to its own toggle.
                var valueInner = valueObject;

                uiCheckbox.onChange.Add(
                    new EventDelegate(
                        delegate
                            {
                                // onChange fires when a toggle turns off as well as on; only the
                                // one turning on updates Value.
                                if (uiCheckbox.value)
                                {
                                    Value = valueInner;
                                }
                            }));

                // Toggles not matching the current Value are forced off, and the matching one is
                // left as instantiated.
                if (!Value.Equals(valueInner))
                {
                    uiCheckbox.value = false;
                }

                var label = uiCheckbox.gameObject.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    var text = valueInner.ToString();
                    if (RadiobuttonsLabels.ContainsKey(valueInner))
                    {
                        text = RadiobuttonsLabels[valueInner];
                    }

                    label.text = text;
                    // For example, the second member labelled "0 - 10" is named "2. 0 - 10". The
                    // sizing loop below then prefixes the zero-based index, giving "1. 2. 0 - 10".
                    checkBoxObject.name = i + 1 + ". " + text;
                }
            }

            float totalHeight = 0;
            float boxWidth = 0;
            // Walks every child of ContentList, including any not created above, but only children
            // with a BoxCollider add to the size.
            for (int i = 0; i < ContentList.gameObject.transform.childCount; i++)
            {
                Transform childTransform = ContentList.gameObject.transform.GetChild(i);
                childTransform.name = i + ". " + childTransform.name;
                BoxCollider boxCollider = childTransform.GetComponent<BoxCollider>();
                if (boxCollider != null)
                {
                    // Heights are summed and the width is the largest seen. For example, three
                    // colliders of 100x40, 120x40 and 90x40 give a width of 120 and a height of
                    // 120.
                    totalHeight += boxCollider.size.y;
                    float boxColliderWidth = boxCollider.size.x;
                    if (boxColliderWidth > boxWidth)
                    {
                        boxWidth = boxColliderWidth;
                    }
                }
            }
            SetSize(new Vector3(boxWidth , totalHeight));
        }

        private void SetSize(Vector3 size)
        {
            var uiSprite = gameObject.GetComponent<UISprite>();
            // The int casts truncate any fractional size.
            uiSprite.width = (int) size.x;
            // Height is scaled by 0.8, so a content height of 120 gives a sprite height of 96.
            uiSprite.height = (int) (size.y*ControlScaleHeight);
            // For a size of 120 by 120, the list moves to (-60, 30, -0.5), left by half the width
            // and up by half the height minus 30.
            ContentList.transform.localPosition = new Vector3(-size.x * ContentPositionCoef, size.y*ContentPositionCoef - 30, -0.5f);
        }
    }
}
