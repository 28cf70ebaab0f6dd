/*
 * Writes the localized name of one settings category into a label. Init must be called first with
 * the label and category. It reads AppLocalizer from EntryPointBase.Current and takes the current
 * language, or English when the localizer holds default values. A bitmap font is picked only for a
 * real language: Chinese and Thai share one font, Korean and Japanese have their own, and all
 * others use the default. LocalizeText then looks up the text in one of three fixed tables. Any
 * language missing from the tables falls back to English.
 */
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Localizer
{
    public class SettingsLocalizer : MonoBehaviour
    {
        public UIFont ChineseFont;
        public UIFont KoreanFont;
        public UIFont JapaneseFont;
        public UIFont DefaultFont;

        private AppLocalizer _localizer;
        private SystemLanguage _systemLanguage;
        private UILabel _label;
        private Category _category;

        /// <summary>
        /// The three tables share the same nine keys, and LocalizeText checks only this one. A
        /// language added here must be added to the other two, or the lookup there throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<SystemLanguage, string> _numbersLocalization = new Dictionary<SystemLanguage, string>
        {
            { SystemLanguage.Russian, "Числа" },
            { SystemLanguage.French, "Nombres" },
            { SystemLanguage.Italian, "Numeri" },
            { SystemLanguage.German, "Nummern" },
            { SystemLanguage.Spanish, "Números" },
            { SystemLanguage.Korean, "민수기" },
            { SystemLanguage.Chinese, "号码" },
            { SystemLanguage.Japanese, "数字" },
            { SystemLanguage.English, "Numbers" }
        };

        private readonly Dictionary<SystemLanguage, string> _balloonsLocalization = new Dictionary<SystemLanguage, string>
        {
            { SystemLanguage.Russian, "Воздушные шарики" },
            { SystemLanguage.French, "Ballons à air" },
            { SystemLanguage.Italian, "Palloni ad aria" },
            { SystemLanguage.German, "Luftballons" },
            { SystemLanguage.Spanish, "Globos de aire" },
            { SystemLanguage.Korean, "공기풍선" },
            { SystemLanguage.Chinese, "气球" },
            { SystemLanguage.Japanese, "エアバルーン" },
            { SystemLanguage.English, "Air Balloons" }
        };
        private readonly Dictionary<SystemLanguage, string> _sizeLocalization = new Dictionary<SystemLanguage, string>
        {
            { SystemLanguage.Russian, "Размер" },
            { SystemLanguage.French, "Taille" },
            { SystemLanguage.Italian, "Dimensione" },
            { SystemLanguage.German, "Größe" },
            { SystemLanguage.Spanish, "Tamaño" },
            { SystemLanguage.Korean, "크기" },
            { SystemLanguage.Chinese, "尺寸" },
            { SystemLanguage.Japanese, "サイズ" },
            { SystemLanguage.English, "Size" }
        };

        public void Init(UILabel label, Category category)
        {
            _label = label;
            _category = category;
            _localizer = EntryPointBase.Current.GetComponent<AppLocalizer>();
            // With default values the font is left as it is and English is used.
            if (!_localizer.IsDefaultValues())
            {
                _systemLanguage = _localizer.GetCurrentLanguage();
                CheckFont();
            }
            else
            {
                _systemLanguage = SystemLanguage.English;
            }

            LocalizeText();
        }

        private void CheckFont()
        {
            // Thai has no text entry, so the English text is used while the font switches to
            // ChineseFont.
            switch (_systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.Thai:
                    _label.bitmapFont = ChineseFont;
                    break;
                case SystemLanguage.Korean:
                    _label.bitmapFont = KoreanFont;
                    break;
                case SystemLanguage.Japanese:
                    _label.bitmapFont = JapaneseFont;
                    break;
                default:
                    _label.bitmapFont = DefaultFont;
                    break;
            }
        }

        private void LocalizeText()
        {
            // For example, Portuguese is not a key, so it becomes English and the label reads
            // "Numbers", "Air Balloons" or "Size".
            if (!_numbersLocalization.ContainsKey(_systemLanguage))
            {
                _systemLanguage = SystemLanguage.English;
            }

            // Any other category leaves the label text unchanged.
            switch (_category)
            {
                case Category.Numbers:
                    _label.text = _numbersLocalization[_systemLanguage];
                    break;
                case Category.Balloons:
                    _label.text = _balloonsLocalization[_systemLanguage];
                    break;
                case Category.Size:
                    _label.text = _sizeLocalization[_systemLanguage];
                    break;
            }
        }
    }
}
