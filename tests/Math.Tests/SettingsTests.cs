/*
 * Builds a SettingsHelper and a radio button group prefab by hand, then checks AddControl. Each
 * control is cloned into the settings list, drawn one depth above the background, and laid out by
 * the list on the next frame, and each group keeps its toggles to itself.
 */
using Assets.CyneTec.Unity3D.NGUI.Layout;
using Assets.CyneTec.Unity3D.NGUI.Settings;
using math.Scripts.Pages.Settings;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class SettingsTests : EngineTest
    {
        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>A radio button group whose toggles are 200 x 50 colliders.</summary>
        private static RadioButtonGroup GroupPrefab()
        {
            var toggle = EngineHost.CreatePrefab("Toggle");
            toggle.AddComponent<BoxCollider>().size = new Vector3(200, 50, 1);
            toggle.AddComponent<UIToggle>();
            Child(toggle, "Label").AddComponent<UILabel>();

            var prefab = EngineHost.CreatePrefab("Group");
            prefab.AddComponent<UISprite>();
            var group = prefab.AddComponent<RadioButtonGroup>();
            group.RadioButtonPrefab = toggle;
            group.ContentList = Child(prefab, "List").AddComponent<UIList>();
            return group;
        }

        [Fact]
        public void AddControl_PutsControlsInTheListAboveTheBackground_AndTheListStacksThem()
        {
            var prefab = EngineHost.CreatePrefab("Settings");
            var settings = prefab.AddComponent<SettingsHelper>();
            // The background and the list are children of the prefab, so the clone made from it
            // gets its own copies of both.
            settings.Background = Child(prefab, "Background").AddComponent<UISprite>();
            settings.Background.depth = 3;
            settings.SettingsList = Child(prefab, "List");
            settings.SettingsList.AddComponent<UIList>();
            // The helper under test is on the clone made under "Bar", not on the prefab.
            var helper = NGUITools.AddChild(new GameObject("Bar"), prefab).GetComponent<SettingsHelper>();
            // Maps the control type to the group prefab that AddControl is asked to clone.
            helper._prefabsDictionary.Add(typeof(RadioButtonGroup), GroupPrefab().gameObject);

            var first = helper.AddControl<RadioButtonGroup>();
            first.InitValue(EnumAdditionRange.From0To5);
            var second = helper.AddControl<RadioButtonGroup>();
            second.InitValue(EnumAdditionRange.From0To10);
            Assert.Same(helper.SettingsList.transform, first.transform.parent);
            // Controls are numbered in the order they are added, so the second one gets "1.". Its
            // depth of 4 is the background's 3 plus one.
            Assert.Equal("1.Group(Clone)", second.name);
            Assert.Equal(4, second.GetComponent<UISprite>().depth);

            // Layout waits for a frame, so positions are read only after it.
            EngineHost.Frame();
            // Each group stacks its two toggles by their colliders and is 80 high (0.8 of 100).
            var toggles = first.ContentList.GetComponentsInChildren<UIToggle>();
            Assert.Equal(2, toggles.Length);
            Assert.Equal(0, toggles[0].transform.localPosition.y);
            Assert.Equal(-50, toggles[1].transform.localPosition.y);
            Assert.Equal(0, first.transform.localPosition.y);
            Assert.Equal(-80, second.transform.localPosition.y);
            // Each group switches only its own toggles.
            toggles[0].value = true;
            // Switching on the other toggle of the second group leaves the first group's toggle
            // on.
            second.ContentList.GetComponentsInChildren<UIToggle>()[1].value = true;
            Assert.True(toggles[0].value);
        }
    }
}
