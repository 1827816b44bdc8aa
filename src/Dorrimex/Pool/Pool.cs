using System.Collections.Generic;
using UnityEngine;

namespace Dorrimex.Pool
{
    /// <summary>
    /// Keeps despawned copies of prefabs and hands them out again before making new ones.
    /// </summary>
    public class Pool : MonoBehaviour
    {
        private readonly Dictionary<GameObject, List<GameObject>> _free = new Dictionary<GameObject, List<GameObject>>();
        private readonly Dictionary<GameObject, GameObject> _prefabs = new Dictionary<GameObject, GameObject>();

        /// <summary>
        /// A despawned copy of prefab, made active again, or a new copy.
        /// </summary>
        public GameObject Spawn(GameObject prefab)
        {
            var free = _free.GetOrAdd(prefab, new List<GameObject>());
            free.RemoveAll(go => go == null);
            GameObject instance;
            if (free.Count > 0)
            {
                instance = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
            }
            else
            {
                instance = Instantiate(prefab, transform);
                _prefabs[instance] = prefab;
            }
            instance.SetActive(true);
            return instance;
        }

        /// <summary>
        /// Deactivates the copy and keeps it, under the pool unless moveToPool is false.
        /// </summary>
        public void Despawn(GameObject go, bool moveToPool = true)
        {
            GameObject prefab;
            if (go == null || !_prefabs.TryGetValue(go, out prefab))
            {
                return;
            }
            go.SetActive(false);
            if (moveToPool)
            {
                go.transform.SetParent(transform, false);
            }
            var free = _free.GetOrAdd(prefab, new List<GameObject>());
            if (!free.Contains(go))
            {
                free.Add(go);
            }
        }
    }
}
