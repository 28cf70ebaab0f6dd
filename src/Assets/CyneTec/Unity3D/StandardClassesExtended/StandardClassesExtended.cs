/*
 * Extension helpers for GameObject hierarchies and lists. Child removal goes through a private
 * Destroy that uses deferred destruction in play mode and immediate destruction in the editor. The
 * two AddChild methods instantiate a prefab and reset it under a parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.CyneTec.Unity3D.StandardClassesExtended
{
    public static class GameObjectExtendetMethods
    {
        public static void RemoveAllChild(this GameObject gameObject)
        {
            // The loop ends only because each destroyed child leaves the hierarchy at once:
            // Destroy detaches it in play mode, where Object.Destroy alone is deferred, and
            // DestroyImmediate removes it otherwise.
            while (gameObject.transform.childCount > 0)
            {
                Destroy(gameObject.transform.GetChild(0).gameObject);
            }
        }

        public static void Remove(this GameObject root, GameObject child)
        {
            // Only direct children are searched, and only the first match is destroyed; any other
            // object leaves the hierarchy unchanged.
            for (int i = 0; i < root.transform.childCount; i++)
            {
                if (root.transform.GetChild(i).gameObject == child)
                {
                    Destroy(root.transform.GetChild(i).gameObject);
                    return;
                }
            }
        }

        private static void Destroy(Object obj)
        {
            if (obj != null)
            {
                if (UnityEngine.Application.isPlaying)
                {
                    if (obj is GameObject)
                    {
                        GameObject o = obj as GameObject;
                        o.transform.SetParent(null);
                    }
                    Object.Destroy(obj);
                }
                else
                {
                    Object.DestroyImmediate(obj);
                }
            }
        }

        public static GameObject AddChild(this GameObject parent, GameObject prefab, bool worldPositionStays = true)
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab);
            if (go != null && parent != null)
            {
                Transform t = go.transform;
                // After parenting, the local position, rotation and scale are reset, so the
                // instance ends up at the parent's origin with unit scale whatever
                // worldPositionStays is; only the root's layer is copied from the parent.
                t.SetParent(parent.transform, worldPositionStays);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
            return go;
        }

        public static T AddChildByComponent<T>(this GameObject parent, T prefabComponent, bool worldPositionStays = true) where T : Component
        {
            T instance = Object.Instantiate(prefabComponent);
            if (instance != null && parent != null)
            {
                Transform t = instance.transform;
                
                t.SetParent(parent.transform, worldPositionStays);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                instance.gameObject.layer = parent.layer;
				
            }
            return instance;
        }

    }

    public static class ListExtendedMethods
    {
        public static void Shuffle<T>(this IList<T> list)
        {
            System.Random rng = new System.Random();

            // Fisher-Yates working from the end: each slot n swaps with a random index in 0..n, so
            // for three items index 2 swaps with one of 0..2, then index 1 with one of 0..1. Lists
            // of zero or one item are unchanged.
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        public static T GetRandomItem<T>(this IList<T> list)
        {
            // The integer Range excludes its maximum, so indices run from 0 to Count - 1; an empty
            // list gives index 0 and throws.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Takes the first item out of the list and returns it, so preset tasks come in order. An
        /// empty list throws.
        /// </summary>
        public static T Pop<T>(this IList<T> list)
        {
            var item = list[0];
            list.RemoveAt(0);
            return item;
        }
    }
}
