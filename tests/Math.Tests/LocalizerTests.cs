/*
 * Builds a small scene by hand to check that a MonoBehaviourLockalizer writes a per-language value
 * into a field of its target component when the app language changes, and falls back to its
 * default value for a language it does not list.
 */
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;
using CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;
using math.Scripts.Localizer;
using math.Scripts.Pages.Settings;
using NGUI.Scripts.UI;
using UnityEngine;
using Xunit;
using Application = math.Scripts.Application;

namespace Math.Tests
{
    public class LocalizerTests : EngineTest
    {
        /// <summary>
        /// Wraps a string as a string-typed SerializableValue, which is the form the lockalizer's
        /// default and per-language values take.
        /// </summary>
        private static SerializableValue Text(string value)
        {
            return new SerializableValue { Type = SerializeType.String, StringValue = value };
        }

        [Fact]
        public void ALanguageTheLockalizerDoesNotListGetsItsDefault()
        {
            // Saved preferences are cleared so that nothing from an earlier test is read back.
            PlayerPrefs.DeleteAll();
            var root = new GameObject("UI Root");
            var appObject = new GameObject("Application");
            // Both objects are built inactive and switched on only after all their fields are set,
            // so their start-up code runs against a complete setup.
            appObject.SetActive(false);
            appObject.transform.parent = root.transform;
            var localizer = appObject.AddComponent<AppLocalizer>();
            // With the system language off, only SetTargetAppLanguage decides which language is
            // used.
            localizer.SystemLanguage = false;
            localizer.SelectedLanguage = AppLocalizer.DefaultLocalizationName;
            var app = appObject.AddComponent<Application>();
            app.AppLocalizer = localizer;
            // The app is made the current entry point and given fresh options before the flag is
            // switched on.
            EntryPointBase.Current = app;
            Application.AppOptions = new OptionsProvider();

            var flag = new GameObject("Flag");
            flag.SetActive(false);
            flag.transform.parent = root.transform;
            flag.AddComponent<UISprite>();
            var adapter = flag.AddComponent<UISpriteLocalizationAdapter>();
            var lockalizer = flag.AddComponent<MonoBehaviourLockalizer>();
            lockalizer.TargetMonoBehaviour = adapter;
            lockalizer.TargetField = "SpriteName";
            lockalizer.DefaultValue = Text("flag_en");
            // LanguageObjectPair and LocalizationValues are matched by index, so French maps to
            // flag_fr and German to flag_de.
            lockalizer.LanguageObjectPair = new List<SystemLanguage> { SystemLanguage.French, SystemLanguage.German };
            lockalizer.LocalizationValues = new List<SerializableValue> { Text("flag_fr"), Text("flag_de") };
            flag.SetActive(true);

            app.SetTargetAppLanguage("French");
            Assert.Equal("flag_fr", adapter.SpriteName);

            // Spanish is not in the list, so the default replaces the French value that was set
            // before.
            app.SetTargetAppLanguage("Spanish");
            Assert.Equal("flag_en", adapter.SpriteName);
        }
    }
}
