/*
 * Localizes one settings label. Init stores the label and its category, finds the scene's
 * AppLocalizer and takes its current language, or English when defaults are set. CheckFont swaps
 * in a bitmap font for a few Asian languages. LocalizeText falls back to English for a language
 * without an entry, then writes the category's title from one of three tables. Init must be called
 * before anything else, because the other methods read the stored label and category.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Localizer
{
	public class SettingsLocalizer : MonoBehaviour {
		public UIFont ChineseFont;
		public UIFont KoreanFont;
		public UIFont JapaneseFont;
		private AppLocalizer _localizer;
		private SystemLanguage _systemLanguage;
		private UILabel _label;
		private Category _category;

		/// <summary>
		/// All three tables share the same nine keys. LocalizeText checks only this table, so a
		/// language added here must also be added to the other two, or their lookup throws
		/// KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<SystemLanguage, string> _numbersLocalization = new Dictionary<SystemLanguage, string>
		{
			{SystemLanguage.Russian, "Числа"},
			{SystemLanguage.French, "Nombres"},
			{SystemLanguage.Italian, "Numeri"},
			{SystemLanguage.German, "Nummern"},
			{SystemLanguage.Spanish, "Números"},
			{SystemLanguage.Korean, "민수기" },
			{SystemLanguage.Chinese, "号码" },
			{SystemLanguage.Japanese, "数字" },
			{SystemLanguage.English, "Numbers"}
		};

		private readonly Dictionary<SystemLanguage, string> _balloonsLocalization = new Dictionary<SystemLanguage, string>
		{
			{SystemLanguage.Russian, "Воздушные шарики"},
			{SystemLanguage.French, "Ballons à air"},
			{SystemLanguage.Italian, "Palloni ad aria"},
			{SystemLanguage.German, "Luftballons"},
			{SystemLanguage.Spanish, "Globos de aire"},
			{SystemLanguage.Korean, "공기풍선" },
			{SystemLanguage.Chinese, "气球"},
			{SystemLanguage.Japanese, "エアバルーン"},
			{SystemLanguage.English, "Air Balloons"}
		};

		private readonly Dictionary<SystemLanguage, string> _sizeLocalization = new Dictionary<SystemLanguage, string>
		{
			{SystemLanguage.Russian, "Размер"},
			{SystemLanguage.French, "Taille"},
			{SystemLanguage.Italian, "Dimensione"},
			{SystemLanguage.German, "Größe"},
			{SystemLanguage.Spanish, "Tamaño"},
			{SystemLanguage.Korean, "크기"},
			{SystemLanguage.Chinese, "尺寸"},
			{SystemLanguage.Japanese, "サイズ"},
			{SystemLanguage.English, "Size"}
		};

		public void Init(UILabel label, Category category)
		{
			_label = label;
			_category = category;
			// Requires an AppLocalizer in the scene; when none exists this returns null and the
			// next line throws.
			_localizer = FindObjectOfType<AppLocalizer> ();
			if (!_localizer.IsDefaultValues())
			{
				_systemLanguage = _localizer.GetCurrentLanguage();
				// The font is chosen before the English fallback. Example: Thai gets ChineseFont
				// here, then, having no table entry, gets the English text "Size" drawn in that
				// font.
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
            }
		}

		private void LocalizeText()
		{
			// Example: Portuguese is not a key, so the label shows English.
			if (!_numbersLocalization.ContainsKey(_systemLanguage))
			{
				_systemLanguage = SystemLanguage.English;
			}

			// A category outside these three leaves the label text unchanged.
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
