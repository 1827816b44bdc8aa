using System.Collections.Generic;
using UnityEngine;

namespace Dorrimex.Pool
{
    /// <summary>
    /// Pools by name; a pool is made the first time its name is asked for.
    /// </summary>
    public class PoolManager : MonoSingleton<PoolManager>
    {
        private readonly Dictionary<string, Pool> _pools = new Dictionary<string, Pool>();

        public Pool this[string name]
        {
            get
            {
                Pool pool;
                if (!_pools.TryGetValue(name, out pool) || pool == null)
                {
                    var go = new GameObject(name);
                    go.transform.SetParent(transform, false);
                    pool = go.AddComponent<Pool>();
                    _pools[name] = pool;
                }
                return pool;
            }
        }
    }
}
