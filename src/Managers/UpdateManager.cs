using UnityEngine;

namespace MTD.Managers
{
    public class UpdateManager : MonoBehaviour
    {
    }
}
