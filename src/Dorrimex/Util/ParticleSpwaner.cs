using Dorrimex.Pool;
using UnityEngine;

namespace Dorrimex.Util
{
    /// <summary>
    /// Plays a particle effect: a copy of Prefab is spawned from the "Effect" pool at this spot
    /// and given back to the pool after Life seconds.
    /// </summary>
    public class ParticleSpwaner : MonoBehaviour
    {
        public GameObject Prefab;
        public float Life = 1;

        public void Play()
        {
            var pool = PoolManager.Ins["Effect"];
            var effect = pool.Spawn(Prefab);
            effect.transform.SetParent(transform, false);
            effect.transform.ResetLocal();
            this.ExecuteDelay(() => pool.Despawn(effect), Life);
        }
    }
}
