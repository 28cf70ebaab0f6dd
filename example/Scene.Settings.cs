/*
 * Builds the settings panel prefab once, along with the control prefabs a panel adds, and keeps
 * the control prefabs in fields. SettingsBar then creates a page's bar and gives it those same
 * prefab instances. BuildSettingsPrefabs must therefore run before any SettingsBar call, or the
 * bar gets null prefabs. The constructor calls it after BuildMenus and before the game builders.
 */
using Assets.CyneTec.Unity3D.NGUI.Layout;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.Settings;
using math.Scripts.Localizer;
using math.Scripts.Pages.Settings;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>
    /// The games' settings panels: the panel prefab (Application.SettingsPrefab), the controls a
    /// panel adds (title, radio buttons, label, done) and the buy-full pop-up of the free build.
    /// </summary>
    public partial class Scene
    {
        /// <summary>
        /// Set by BuildSettingsPrefabs and read by SettingsBar, so every bar shares the same prefab
        /// instances.
        /// </summary>
        private GameObject _titlePrefab, _donePrefab, _radioGroupPrefab, _labelPrefab, _buyFullPopUpPrefab;

        private void BuildSettingsPrefabs()
        {
            // The panel prefab is stored on the application. Its SettingsHelper holds the
            // stretched background and the list that the controls are laid out in.
            App.SettingsPrefab = EngineHost.CreatePrefab("Settings");
            var helper = App.SettingsPrefab.AddComponent<SettingsHelper>();
            helper.Background = Sprite(App.SettingsPrefab, "Background", "settings_background");
            helper.Background.gameObject.AddComponent<UIStretch>();
            helper.SettingsList = Child(App.SettingsPrefab, "List");
            helper.SettingsList.AddComponent<UIList>();

            // One font object is shared by the title and label localizers.
            var font = EngineHost.CreatePrefab("Font").AddComponent<UIFont>();
            _titlePrefab = EngineHost.CreatePrefab("TitleButton");
            _titlePrefab.AddComponent<BoxCollider>();
            var title = _titlePrefab.AddComponent<TitleButton>();
            title.Label = _titlePrefab.AddComponent<UILabel>();
            title.UIButtonSimple = _titlePrefab.AddComponent<UIButtonSimple>();
            title.Localizer = Localizer(_titlePrefab, font);

            _labelPrefab = EngineHost.CreatePrefab("SettingsLabel");
            var label = _labelPrefab.AddComponent<SettingsLabel>();
            label.Label = _labelPrefab.AddComponent<UILabel>();
            label.Localizer = Localizer(_labelPrefab, font);

            _donePrefab = EngineHost.CreatePrefab("DoneButton");
            _donePrefab.AddComponent<BoxCollider>();
            var done = _donePrefab.AddComponent<DoneButton>();
            done.Sprite = _donePrefab.AddComponent<UISprite>();
            done.Sprite.spriteName = "done";
            done.UIButtonSimple = _donePrefab.AddComponent<UIButtonSimple>();

            // The single radio button prefab is kept only by the group that creates its buttons.
            // It starts switched on, with an empty child label.
            var radio = EngineHost.CreatePrefab("RadioButton");
            radio.AddComponent<BoxCollider>();
            radio.AddComponent<UISprite>().spriteName = "radio_button";
            radio.AddComponent<UIToggle>().isOn = true;
            Label(radio, "Label", "");
            // The group draws its own background and lists its buttons in a child UIList.
            _radioGroupPrefab = EngineHost.CreatePrefab("RadioButtonGroup");
            _radioGroupPrefab.AddComponent<UISprite>().spriteName = "radio_background";
            var group = _radioGroupPrefab.AddComponent<RadioButtonGroup>();
            group.RadioButtonPrefab = radio;
            group.ContentList = Child(_radioGroupPrefab, "List").AddComponent<UIList>();

            // The buy-full pop-up's buy button is child-locked, like the buy buttons on the menu
            // and the BuyFull page.
            _buyFullPopUpPrefab = EngineHost.CreatePrefab("BuyFullPopUp");
            var buyFull = _buyFullPopUpPrefab.AddComponent<BuyFullPopUp>();
            buyFull.BackgroundPage = Sprite(_buyFullPopUpPrefab, "Background", "buy_full_background");
            buyFull.ButtonBuyFull = Button<UIButtonLockable>(_buyFullPopUpPrefab, "BuyFull", "buy_full_version");
            buyFull.ButtonBuyFull.UseChildLock = true;
        }

        private static SettingsLocalizer Localizer(GameObject go, UIFont font)
        {
            var localizer = go.AddComponent<SettingsLocalizer>();
            // All four font slots point to the one font, so every language uses the same font.
            localizer.ChineseFont = localizer.KoreanFont = localizer.JapaneseFont = localizer.DefaultFont = font;
            return localizer;
        }

        /// <summary>
        /// The page's settings panel, which fills itself from the prefabs when it opens, and the
        /// full-screen button behind it that closes it (shown by the full build only).
        /// </summary>
        private T SettingsBar<T>(Component page) where T : SettingsBar
        {
            // The bar's object is named after its type, so each page gets one child per bar type.
            var bar = Child(page.gameObject, typeof(T).Name).AddComponent<T>();
            // The closing button has no sprite name and starts hidden.
            bar.BackGroundPageButton = Button<UIButtonSimple>(page, "SettingsBackground", "");
            bar.BackGroundPageButton.gameObject.SetActive(false);
            // These fields hold the shared prefabs themselves, not copies.
            bar.ButtonTitlePrefab = _titlePrefab;
            bar.DoneButtonPrefab = _donePrefab;
            bar.RadioButtonGroupPrefab = _radioGroupPrefab;
            bar.SettingsLabelPrefab = _labelPrefab;
            bar.BuyFullPopUpPrefab = _buyFullPopUpPrefab;
            return bar;
        }
    }
}
