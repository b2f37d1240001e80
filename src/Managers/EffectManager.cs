using UnityEngine;

namespace MTD.Managers
{
    public class EffectManager : MonoBehaviour
    {
        public GameObject SpawnEffect(GameObject effect, Vector3 position) { return null; }
        public GameObject SpawnEffect(GameObject effect, Vector3 position, int sortingOrder) { return null; }
        public void Despawn(GameObject go, float delay) { }
    }
}
