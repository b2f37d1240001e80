using UnityEngine;

namespace MTD.Managers
{
    /// <summary>
    /// Plays effects in the world. An effect plays once, so it is despawned after EffectDuration.
    /// </summary>
    public class EffectManager : MonoBehaviour
    {
        public float EffectDuration = 1f;

        public GameObject SpawnEffect(GameObject effect, Vector3 position)
        {
            GameObject go = Instantiate(effect, position, Quaternion.identity, transform);
            Despawn(go, EffectDuration);
            return go;
        }

        /// <summary>
        /// The effect draws at the given sorting order, e.g. that of the shot it ends.
        /// </summary>
        public GameObject SpawnEffect(GameObject effect, Vector3 position, int sortingOrder)
        {
            GameObject go = SpawnEffect(effect, position);
            foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>())
            {
                renderer.sortingOrder = sortingOrder;
            }
            return go;
        }

        public void Despawn(GameObject go, float delay)
        {
            Destroy(go, delay);
        }
    }
}
