using UnityEngine;

namespace MTD.Managers
{
    public class PopoverManager : MonoBehaviour
    {
        public void TurnOnTowerPopoverParent(bool on) { }
    }
}
