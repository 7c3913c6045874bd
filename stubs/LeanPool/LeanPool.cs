// Stand-in for Lean Pool: Spawn/Despawn that keep despawned copies per prefab and reuse them
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Pool
{
    public static class LeanPool
    {
        // Despawned copies waiting for reuse, per prefab object.
        private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>(ReferenceEqualityComparer.Instance);
        // Which prefab each live or pooled copy came from.
        private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
        private static readonly HashSet<GameObject> despawned = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);

        public static T Spawn<T>(T prefab, Transform parent = null) where T : Object
        {
            GameObject prefabGo = GameObjectOf(prefab);
            Transform pt = prefabGo.transform;
            GameObject clone = Take(prefabGo);
            if (clone == null)
            {
                clone = Object.Instantiate(prefabGo, parent);
            }
            else
            {
                clone.transform.SetParent(parent, false);
                clone.transform.localPosition = pt.localPosition;
                clone.transform.localRotation = pt.localRotation;
                clone.transform.localScale = pt.localScale;
                clone.SetActive(true);
            }
            return Result(prefab, Track(prefabGo, clone));
        }

        public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            GameObject prefabGo = GameObjectOf(prefab);
            GameObject clone = Take(prefabGo);
            if (clone == null)
            {
                clone = Object.Instantiate(prefabGo, position, rotation, parent);
            }
            else
            {
                clone.transform.SetParent(parent, false);
                clone.transform.position = position;
                clone.transform.rotation = rotation;
                clone.transform.localScale = prefabGo.transform.localScale;
                clone.SetActive(true);
            }
            return Result(prefab, Track(prefabGo, clone));
        }

        public static void Despawn(Component clone)
        {
            if (clone != null)
            {
                Despawn(clone.gameObject);
            }
        }

        public static void Despawn(GameObject clone)
        {
            if (clone == null || despawned.Contains(clone))
            {
                return;
            }
            if (!prefabOf.TryGetValue(clone, out GameObject prefab))
            {
                // Not made by the pool: it is destroyed instead.
                Object.Destroy(clone);
                return;
            }
            // Lean Pool moves a despawned copy under its pool object, but this copy stays under
            // its current parent, so it can be destroyed along with that parent; Take skips copies
            // destroyed this way.
            clone.SetActive(false);
            despawned.Add(clone);
            if (!pools.TryGetValue(prefab, out Stack<GameObject> pool))
            {
                pool = new Stack<GameObject>();
                pools[prefab] = pool;
            }
            pool.Push(clone);
        }

        private static GameObject Take(GameObject prefab)
        {
            if (!pools.TryGetValue(prefab, out Stack<GameObject> pool))
            {
                return null;
            }
            while (pool.Count > 0)
            {
                GameObject clone = pool.Pop();
                despawned.Remove(clone);
                if (clone != null)
                {
                    return clone;
                }
                // Destroyed while pooled (e.g. with its parent): forgotten.
                prefabOf.Remove(clone);
            }
            return null;
        }

        private static GameObject Track(GameObject prefab, GameObject clone)
        {
            prefabOf[clone] = prefab;
            return clone;
        }

        private static GameObject GameObjectOf(Object prefab)
        {
            if (prefab is GameObject go)
            {
                return go;
            }
            if (prefab is Component c)
            {
                return c.gameObject;
            }
            throw new System.ArgumentException("LeanPool can only spawn a GameObject or a Component", nameof(prefab));
        }

        private static T Result<T>(T prefab, GameObject clone) where T : Object
        {
            if (prefab is GameObject)
            {
                return clone as T;
            }
            return clone.GetComponent(prefab.GetType()) as T;
        }
    }
}
