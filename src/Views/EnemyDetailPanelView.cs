using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// An enemy met so far: its picture, name and description, and the enemies before and after
    /// it in the collection. An enemy shown here is new no more.
    /// </summary>
    public class EnemyDetailPanelView : BasePanelView
    {
        public Image EnemyImage;
        public Text EnemyNameText;
        public Text EnemyDescriptionText;

        private UserEnemy _userEnemy;

        public void Init(UserEnemy userEnemy)
        {
            _userEnemy = userEnemy;
            EnemyImage.sprite = ViewManager.GetEnemySprite(userEnemy);
            EnemyNameText.text = UserService.GetEnemyText("Name", userEnemy.EnemyId);
            EnemyDescriptionText.text = UserService.GetEnemyText("Description", userEnemy.EnemyId);
            UserService.ReadUserEnemy(userEnemy);
            ViewManager.EnemyCollectionPanelView.UpdateRows();
        }

        public void OnNextButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Init(UserService.GetNextEnemy(_userEnemy));
        }

        public void OnPrevButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Init(UserService.GetPrevEnemy(_userEnemy));
        }
    }
}
