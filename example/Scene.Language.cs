using System.Linq;
using Assets.CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;
using math.Scripts.Localizer;
using math.Scripts.Pages;
using math.Scripts.Pages.Menu;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>
    /// Language selection: the main menu's title sprite and the child lock banner's text, localized
    /// per language, and the main menu's languages button, wired in the scene (no code opens the
    /// pop-up) to create the languages pop-up: a flag per supported language, a light on the chosen
    /// one, and a close cross that goes back.
    /// </summary>
    public partial class Scene
    {
        public GameObject LanguagesPopUpPrefab;

        private void BuildLanguage()
        {
            var title = Sprite(Menu.gameObject, "Title", "title");
            Lockalizer(title.gameObject.AddComponent<UISpriteLocalizationAdapter>(), "SpriteName", "title");
            // The child lock banner's text sprite, which ChildlockLocalizer reads from the application.
            Lockalizer(App, "ChildlockLanguage", "child_lock");

            LanguagesPopUpPrefab = EngineHost.CreatePrefab("Languages");
            LanguagesPopUpPrefab.AddComponent<UIPanel>();
            var popUp = LanguagesPopUpPrefab.AddComponent<LanguagesPopUp>();
            popUp.HoverSprite = Sprite(LanguagesPopUpPrefab, "Gray", "gray");
            popUp.AnimatedBackground = Sprite(LanguagesPopUpPrefab, "Layout", "languages_window").transform;
            popUp.ButtonLight = Sprite(popUp.AnimatedBackground.gameObject, "Light", "flag_light").transform;
            popUp.FlagButtons = App.AppLocalizer.SupportedLanguages.Select(l =>
            {
                var flag = Button<FlagButtonSimple>(popUp.AnimatedBackground.gameObject, l.ToString(), "flag_" + l.ToString().ToLowerInvariant());
                flag.CountryPrefix = l.ToString();
                flag.Shadow = Sprite(flag.gameObject, "Shadow", "flag_shadow");
                return flag;
            }).ToArray();
            popUp.CancelCrossButton = Button<UIButtonGoBack>(popUp.AnimatedBackground.gameObject, "Close", "close");

            // The scene's click event: the framework's pop-up factory on the main menu page.
            Button<UIButtonSimple>(Menu, "Languages", "languages").Click += (sender, args) => Menu.CreateSimpleImagePopUp(LanguagesPopUpPrefab);
        }

        /// <summary>Localizes a string field of the target: a sprite name per supported language, e.g. "title_french".</summary>
        private void Lockalizer(MonoBehaviour target, string field, string sprite)
        {
            var lockalizer = target.gameObject.AddComponent<MonoBehaviourLockalizer>();
            lockalizer.TargetMonoBehaviour = target;
            lockalizer.TargetField = field;
            lockalizer.DefaultValue = new SerializableValue { Type = SerializeType.String, StringValue = sprite };
            lockalizer.LanguageObjectPair = App.AppLocalizer.SupportedLanguages.ToList();
            lockalizer.LocalizationValues = lockalizer.LanguageObjectPair
                .Select(l => new SerializableValue { Type = SerializeType.String, StringValue = sprite + "_" + l.ToString().ToLowerInvariant() }).ToList();
        }
    }
}
