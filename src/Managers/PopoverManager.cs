using MTD.Views;
using UnityEngine;

namespace MTD.Managers
{
    /// <summary>
    /// The popovers drawn on the UI over world objects: the tower popovers under one parent, and
    /// the player's popover.
    /// </summary>
    public class PopoverManager : MonoBehaviour
    {
        public GameObject TowerPopoverParent;
        public PlayerPopover PlayerPopover;

        public void TurnOnTowerPopoverParent(bool on)
        {
            TowerPopoverParent.SetActive(on);
        }

        public void ShowPlayerPopover(PlayerView playerView)
        {
            PlayerPopover.AssignPlayerView(playerView);
        }
    }
}
