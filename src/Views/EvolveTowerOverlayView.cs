using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The tower that an evolution has made, over the tower detail; confirming closes it.
    /// </summary>
    public class EvolveTowerOverlayView : BasePanelView
    {
        public Image TowerImage;
        public Text TowerNameText;

        public void Init(UserTowerGroup userTowerGroup)
        {
            TowerImage.sprite = ViewManager.GetTowerSprite(userTowerGroup);
            TowerNameText.text = UserService.GetTowerText("Name", userTowerGroup.TowerId);
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
        }
    }
}
