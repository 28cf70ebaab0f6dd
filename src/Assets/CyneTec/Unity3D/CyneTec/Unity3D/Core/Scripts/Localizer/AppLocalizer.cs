/*
 * Holds the app-wide language choice, either the device's system language or a language named by a
 * string, and reports when the app is set to its unlocalized default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer {
	public class AppLocalizer : MonoBehaviour {
		public static string DefaultLocalizationName = "Default";

		[HideInInspector]
		public string SelectedLanguage;

		[HideInInspector]
		public List<SystemLanguage> SupportedLanguages = new List<SystemLanguage>();

		public bool SystemLanguage = true;


		public SystemLanguage GetCurrentLanguage()
		{
			if (SystemLanguage)
			{
				return UnityEngine.Application.systemLanguage;
			}

			// SelectedLanguage must be an exact SystemLanguage member name or Enum.Parse throws;
			// "Default" is not one, so callers check IsDefaultValues before calling this.
			return (SystemLanguage) Enum.Parse(typeof (SystemLanguage), SelectedLanguage);
		}

		public bool IsDefaultValues()
		{
			return !SystemLanguage && SelectedLanguage == DefaultLocalizationName;
		}
	}
}
