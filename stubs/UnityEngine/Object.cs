// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object. Destroyed
// objects compare equal to null, as in the engine; Instantiate clones a whole hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool IsDestroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.IsDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            var o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Uses the short type name, as in "Player (Rigidbody)", where Unity prints the name
            // with its namespace, as in "Player (UnityEngine.Rigidbody)".
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Destroyed at the end of the current frame, as the engine does.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            EngineHost.DestroyNow(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>Active objects of the loaded scene only.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in EngineHost.SceneRoots())
            {
                found.AddRange(go.GetComponentsInChildren<T>(false));
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            var component = original as Component;
            if (go == null && component == null)
            {
                // A shallow copy copies every field, serialized or not, and leaves lists, arrays
                // and other reference fields shared with the original, where Unity copies only
                // serialized data into a new instance.
                var copy = (T)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = go ?? component.gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneHierarchy(source, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopySerializedFields(pair.Key, pair.Value, map);
                }
            }
            clone.name = source.name + "(Clone)";
            EngineHost.Activated(clone);
            return go != null ? (T)(Object)clone : (T)map[component];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.ActiveSelfValue = source.ActiveSelfValue;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocalFrom(source.transform);
            foreach (var c in source.Components)
            {
                if (c is Transform || c.IsDestroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)cc).EnabledValue = b.EnabledValue;
                copy.AttachComponent(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform)
            {
                if (child.gameObject.IsDestroyed) continue;
                var childCopy = CloneHierarchy(child.gameObject, map);
                childCopy.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies what the engine serializes: public fields and [SerializeField] ones, not
        /// [NonSerialized], readonly or delegate fields. References into the cloned hierarchy are
        /// remapped, [Serializable] classes and collections are copied, assets stay shared.
        /// </summary>
        internal static void CopySerializedFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    object value;
                    if (TryCopyValue(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        private static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            // A null field of a [Serializable] class type stays null in the clone, where Unity's
            // serializer cannot store null for such classes and gives the clone a new instance.
            if (value == null || type.IsValueType || value is string) return true;
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped)) copy = mapped;
                return true;
            }
            if (type.IsArray)
            {
                var source = (Array)value;
                var elementType = type.GetElementType();
                var array = Array.CreateInstance(elementType, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    array.SetValue(TryCopyValue(source.GetValue(i), elementType, map, out item) ? item : source.GetValue(i), i);
                }
                copy = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                {
                    object item;
                    list.Add(TryCopyValue(element, elementType, map, out item) ? item : element);
                }
                copy = list;
                return true;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                // Creates the value's runtime type, so a subclass held in a base-typed field stays
                // a subclass, where Unity's default serialization stores only the field's declared
                // type.
                copy = Activator.CreateInstance(value.GetType(), true);
                CopySerializedFields(value, copy, map);
                return true;
            }
            return false;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            // Names the instance after its type, where in Unity a new ScriptableObject starts with
            // an empty name.
            instance.name = typeof(T).Name;
            EngineHost.SendMessageTo(instance, "Awake", null);
            EngineHost.SendMessageTo(instance, "OnEnable", null);
            return instance;
        }
    }
}
