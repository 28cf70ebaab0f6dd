/*
 * Writes a per-language value into one public field of another component, by reflection, each time
 * this component is enabled or Init is called again. GetObject picks the value: DefaultValue when
 * no localizer is present or the app is on default settings, otherwise the LocalizationValues
 * entry at the index the current language has in LanguageObjectPair. SerializableValue stores a
 * value of one of several Unity types, tagged by its Type field, and Value() returns the tagged
 * one boxed. The boxed value must fit the target field's type for SetValue to succeed.
 */
using CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;

namespace Assets.CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer {

	// ReSharper disable once CheckNamespace
	using Assets.CyneTec.Unity3D.Application;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class MonoBehaviourLockalizer : MonoBehaviour {

		public AppLocalizer AppLocalizer;
		public SerializableValue DefaultValue;

		/// <summary>
		/// Parallel to LocalizationValues: the language at index i selects the value at index i, so
		/// both lists must keep the same order and length.
		/// </summary>
		public List<SystemLanguage> LanguageObjectPair = new List<SystemLanguage>();  

		[SerializeField]
		[HideInInspector]
		public List<SerializableValue> LocalizationValues = new List<SerializableValue>();

		public Type FieldType; // unity serialization  Inspector: http://forum.unity3d.com/threads/custom-editor-and-or-inspector-for-a-dictionary.146123/
		public string TargetField;
		public MonoBehaviour TargetMonoBehaviour;

		private void OnEnable()
		{
			Init();
		}

		/// <summary>
		/// Applies the value again; the application calls it on every lockalizer after a language
		/// change.
		/// </summary>
		public void Init()
		{
			if (AppLocalizer == null)
			{
				// This falls back to the AppLocalizer on the application object, so
				// EntryPointBase.Current must already be set.
				AppLocalizer = EntryPointBase.Current.gameObject.GetComponent<AppLocalizer>();
			}
			// A missing target is logged and Init stops here, before any reflection is attempted.
			if (TargetMonoBehaviour == null || string.IsNullOrEmpty(TargetField))
			{
				Debug.LogError("MonoBehaviourLockalizer: set TargetMonoBehaviour and TargetField.");
				return;
			}
			SetObject(GetObject());
		}

		public SerializableValue GetObject()
		{
			// Default settings return DefaultValue before GetCurrentLanguage is called, because
			// parsing "Default" as a language would throw.
			if (AppLocalizer == null || AppLocalizer.IsDefaultValues())
			{
				return DefaultValue;
			}

			var language = AppLocalizer.GetCurrentLanguage();
			if (!LanguageObjectPair.Contains(language))
			{
				return DefaultValue;
			}

			// Example: LanguageObjectPair [French, German] with German current gives index 1, so
			// LocalizationValues[1] is returned; if LocalizationValues is shorter than that, the
			// indexer throws.
			var index = LanguageObjectPair.IndexOf(language);
			return LocalizationValues[index];
		}

		private void SetObject(SerializableValue obj)
		{
			// GetField(string) finds only public fields, so a property or non-public name yields
			// null and this line throws.
			TargetMonoBehaviour.GetType().GetField(TargetField).SetValue(TargetMonoBehaviour, obj.Value());
		}
	}

	[Serializable]
	public class SerializableValue
	{
		public bool BooleanValue;
		public Color ColorValue;
		public AnimationCurve CurveValue;
		public Enum EnumValue;
		public float FloatValue;
		public int IntValue;
		public UnityEngine.Object ObjectValue;
		public string StringValue;
		public SerializeType Type;
		public Vector2 Vector2Value;
		public Vector3 Vector3Vaulue;
		public Vector4 Vector4Value;


		public object Value()
		{
			switch (Type)
			{
				case SerializeType.Boolean: return BooleanValue;
				case SerializeType.Color: return ColorValue;
				case SerializeType.Curve: return CurveValue;
				case SerializeType.Enum: return EnumValue;
				case SerializeType.Float: return FloatValue;
				case SerializeType.Int: return IntValue;
				case SerializeType.Object: return ObjectValue;
				case SerializeType.String: return StringValue;
				case SerializeType.Vector2: return Vector2Value;
				case SerializeType.Vector3: return Vector3Vaulue;
				case SerializeType.Vector4: return Vector4Value;
			}
			// A Type outside the listed cases returns null, which is then written into the target
			// field.
			return null;
		}
	}
}
