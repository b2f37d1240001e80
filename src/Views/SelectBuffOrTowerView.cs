/*
 * Runs a pick-one-of-two choice during a wave, offering either two towers or two player skills on
 * two SelectBuffOrTowerElementView cards. Init chooses the mode and passes SelectTowerCB or
 * SelectPlayerSkill to the cards as their callback. Each action first checks that the dialog is
 * still in "Explain", sets a salesman leave action, then closes through HandleClose, which can run
 * follow-up work after Close.
 */
using DG.Tweening;
using MTD.Business;
using Melsatra;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class SelectBuffOrTowerView : BasePanelView
    {
        public Text TextTitle;
        public SelectBuffOrTowerElementView LeftElementView;
        public SelectBuffOrTowerElementView RightElementView;
        public DialogAnimator DialogAnimator;
        public Text DialogText;
        public Button BtnNoThx;

        #region Method
        public void Init(WavePowerups wps)
        {
            // A "Tower" powerup is only kept while at least one tower slot is empty; with every
            // slot filled it turns into "Bonus". Any other powerup value fills neither branch
            // below.
            string powerup = wps.Powerup;
            if(powerup == "Tower")
            {
                powerup = "Bonus";

                foreach(var item in UserService.UserTowerSlotList)
                {
                    if(item.UserTowerGroup == null)
                    {
                        powerup = "Tower";
                        break;
                    }
                }
            }

            if(powerup == "Tower")
            {
                var wpsMasterChallange = UserService.GetWavePowerups(UserService.UserData.CurrentMapId, UserService.UserData.CurrentWave);
                // Picks two random tower groups while skipping the wave's ban list; if fewer than
                // two come back, the cards are not set up.
                var utgList = UserService.GetRandomUserTowerGroup(2, wpsMasterChallange.BanList);
                if(utgList.Count == 2)
                {
                    LeftElementView.Init(utgList[0], SelectTowerCB);
                    RightElementView.Init(utgList[1], SelectTowerCB);
                }

                // In tower mode there is no "No thanks" button, so the player has to pick one of
                // the towers.
                BtnNoThx.gameObject.SetActive(false);
                TextTitle.text = UserService.GetUIText("ChooseYourMonsterText");
                // Random.Range with int bounds excludes the upper bound, so one of dialog variants
                // 1 to 3 is chosen.
                DialogText.text = UserService.GetOtherText("MasterChallengeMonsterDialog", Random.Range(1, 4));
            }
            else if(powerup == "Bonus")
            {
                var upsList = UserService.GetRandomMasterUserPlayerSkill(2);
                if(upsList.Count == 2)
                {
                    LeftElementView.Init(upsList[0], SelectPlayerSkill);
                    RightElementView.Init(upsList[1], SelectPlayerSkill);
                }

                BtnNoThx.gameObject.SetActive(true);
                TextTitle.text = UserService.GetUIText("ChooseYourPowerUpText");
                DialogText.text = UserService.GetOtherText("MasterChallengeBuffDialog", Random.Range(1, 4));
            }

            RefreshLanguage();
        }
        
        public override void RefreshLanguage()
        {
            base.RefreshLanguage();
            LeftElementView.RefreshLanguage();
            RightElementView.RefreshLanguage();
        }

        /// <summary>
        /// cb runs only after Close, once the short unscaled tween completes; if the dialog is not
        /// in "Explain", neither the close nor cb happens.
        /// </summary>
        private void HandleClose(System.Action cb = null)
        {
            if(DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            SoundManager.PlayButtonClose();

            ClearDisposables();

            DialogAnimator.StopAnimation();
            DialogAnimator.PlayAnimation("ExplainEnd");
            DialogAnimator.AppendAnimation("None", true);

            DialogAnimator.transform.DOScale(1f, 0.15f).SetUpdate(true).OnComplete(() =>
            {
                Close();                
                cb?.Invoke();
            });            
        }

        private void SelectTowerCB(UserTowerGroup utg)
        {
            if(DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            SoundManager.PlayButtonGeneral();

            UserService.UpdateSalesmanAction("Leave");
            
            HandleClose(() => {
                // The chosen tower is stored and the edit view opened only after this panel has
                // closed.
                UserService.SetSelectedMasterChallengeUserTower(utg);
                ViewManager.MainMenuView.OnOpenEditButtonClick();                
            });
        }

        private void SelectPlayerSkill(UserPlayerSkill ups)
        {
            if(DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            SoundManager.PlayButtonGeneral();
                       
            // If the next upgrade cannot be paid for, the pick does nothing: the panel stays open
            // and no leave action is set.
            if(UserService.CanSpendCurrency(ups.NextPlayerSkillUpgrade.UpgradeCurrencyType, ups.NextPlayerSkillUpgrade.UpgradeCurrencyAmount))
            {
                // Upgrade Player Skill
                UserService.UpgradeUserPlayerSkill(ups);
                // Upgrading skill 29 also restores obstacles right away.
                if(ups.PlayerSkillId == 29)
                {
                    UserService.RestoreObstacle();
                }

                // Update Action to leave
                UserService.UpdateSalesmanAction("Leave");

                HandleClose();
            }
        }

        public void OnBtnNoThanks()
        {
            if(DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            SoundManager.PlayButtonGeneral();
                       
            UserService.UpdateSalesmanAction("LeaveSadly");

            HandleClose();
        }

        public override void Close()
        {
            // The cards' glow tweens loop forever, so they are stopped before the panel closes.
            LeftElementView.StopAllAnimation();
            RightElementView.StopAllAnimation();
            base.Close();
        }
        #endregion
    }
}
