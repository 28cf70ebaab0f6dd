// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour. Lifecycle
// messages (Awake, OnEnable, Start, OnDisable, OnDestroy) are sent by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelfValue = true;
        /// <summary>A prefab (asset) root: it and its children get no lifecycle messages.</summary>
        internal bool IsPrefab;
        private readonly Transform _transform;

        /// <summary>
        /// Stores any value, where Unity accepts only layers 0 to 31 and reports an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool clone)
        {
            this.name = name;
            _transform = new Transform();
            AttachComponent(_transform);
            EngineHost.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return ActiveSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (IsDestroyed || !ActiveSelfValue) return false;
                var parent = _transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Active in a loaded scene, so it receives lifecycle and input messages.</summary>
        internal bool IsLive
        {
            get
            {
                if (!activeInHierarchy) return false;
                var t = _transform;
                while (t.parent != null) t = t.parent;
                return !t.gameObject.IsPrefab;
            }
        }

        public Scene scene
        {
            // Every object gets a new default Scene here, the same for all of them, where Unity
            // returns the scene that holds the object.
            get { return new Scene(); }
        }

        public void SetActive(bool value)
        {
            if (ActiveSelfValue == value) return;
            bool wasLive = IsLive;
            ActiveSelfValue = value;
            if (!wasLive && IsLive) EngineHost.Activated(this);
            else if (wasLive && !IsLive) EngineHost.Deactivated(this);
        }

        internal void AttachComponent(Component component)
        {
            component.GameObjectValue = this;
            Components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(component);
            if (IsLive) EngineHost.ActivateComponent(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in Components)
            {
                if (!c.IsDestroyed && c is T) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in Components)
            {
                if (!c.IsDestroyed && c is T) found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>Depth first, this object included; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (go.IsDestroyed || (!includeInactive && !go.activeInHierarchy)) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// Calls the method of that name (private or inherited, with 0 or 1 parameter) on every
        /// MonoBehaviour of this object; inactive objects get nothing.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (var c in Components.ToArray())
            {
                if (c is MonoBehaviour && !c.IsDestroyed) EngineHost.SendMessageTo(c, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject GameObjectValue;

        public GameObject gameObject
        {
            get { return GameObjectValue; }
        }

        public Transform transform
        {
            get { return GameObjectValue == null ? null : GameObjectValue.transform; }
        }

        public override string name
        {
            get { return GameObjectValue == null ? base.name : GameObjectValue.name; }
            set
            {
                if (GameObjectValue == null) base.name = value;
                else GameObjectValue.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>(false);
        }
    }

    public class Behaviour : Component
    {
        internal bool EnabledValue = true;
        /// <summary>OnEnable was sent and OnDisable not since.</summary>
        internal bool EnableNotified;

        public bool enabled
        {
            get { return EnabledValue; }
            set
            {
                if (EnabledValue == value) return;
                EnabledValue = value;
                var mono = this as MonoBehaviour;
                if (mono == null || gameObject == null || !gameObject.IsLive || !mono.Awoken) return;
                if (value) EngineHost.Enable(mono);
                else EngineHost.Disable(mono);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;

        /// <summary>Runs the routine at once up to its first yield, then once a frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stopped = true;
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this);
        }
    }
}
