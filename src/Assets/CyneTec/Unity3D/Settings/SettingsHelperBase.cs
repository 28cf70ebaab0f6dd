/*
 * Base for a component that builds settings controls from prefabs: AddControl picks the prefab
 * registered for the requested component type, places an instance under SettingsList, numbers it
 * and lets the subclass initialise it.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Settings
{
    public abstract class SettingsHelperBase : MonoBehaviour
    {
        public GameObject SettingsList;

        protected readonly List<GameObject> _settingsControls = new List<GameObject>();
        public Dictionary<Type, GameObject> _prefabsDictionary = new Dictionary<Type, GameObject>();

        public virtual void Awake()
        {
        }

        public T AddControl<T>() where T : MonoBehaviour
        {
            if (SettingsList == null)
            {
                Debug.LogError("Can`t find SettingsList.");
                return null;
            }
            // The indexer throws KeyNotFoundException for an unregistered type; the null check
            // only catches a type registered with a null prefab.
            var prefab = _prefabsDictionary[typeof(T)];
            if (prefab == null)
            {
                Debug.LogError("No good prefab for specified type.");
                return null;
            }

            GameObject control = SettingsList.AddChild(prefab);
            // The count is read before adding, so the first control's name starts with 0. and the
            // next with 1.
            control.name = _settingsControls.Count + "." + control.name;
            _settingsControls.Add(control);

            var settingsControlMonoBehaviour = control.GetComponent<T>();
            if (settingsControlMonoBehaviour == null)
            {
                Debug.LogError("settingsControlMonoBehaviour is null for " + control.name);
            }
            // InitComponent runs even when the control lacks a T component, in which case null is
            // returned.
            InitComponent<T>(control);
            return settingsControlMonoBehaviour;
        }

        protected abstract void InitComponent<T>(GameObject control);

    }
}
