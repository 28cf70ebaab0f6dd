/*
 * Copies the parent object of the prefab whose type is exactly T, puts the copy under the factory
 * at the local origin with unit scale, and returns its T. If no prefab matches, FirstOrDefault
 * gives null and the transform access throws.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.HandHint
{
    public class HandHintFactory : MonoBehaviour
    {
        public List<HandHintBase> HintsPrefabs;

        public T CreateHint<T> () where T :  HandHintBase
        {
            var go = Instantiate(HintsPrefabs.FirstOrDefault(h => h.GetType() == typeof(T)).transform.parent.gameObject);

            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            return go.GetComponentInChildren<T>();
        }
    }
}
