/*
 * Shows the invite count and lets the claim button work only while some reward count is reached
 * and still unclaimed. A successful invite raises the count, and a claim pays and marks every such
 * reward. Both then call Init again to redraw the panel, and a claim also updates the HUD button.
 */
using System.Collections.Generic;
using System.Linq;
using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Invites friends through Facebook and pays the gems of each invite count reached. The HUD's
    /// invite button goes once every reward is claimed. The game pauses while it shows.
    /// </summary>
    public class FBInviteFriendPanelView : BasePausePanelView
    {
        public Text InviteCountText;
        public Button ClaimButton;

        public void Init()
        {
            InviteCountText.text = UserService.UserData.InviteRewardCount.ToString();
            ClaimButton.interactable = ClaimableInvites().Any();
        }

        /// <summary>
        /// The dictionary keys are the invite counts that pay. With a count of 3 and keys 1, 3 and
        /// 5, keys 1 and 3 qualify unless their state is 2.
        /// </summary>
        private IEnumerable<UserFriendInvite> ClaimableInvites()
        {
            return UserService.FriendInviteDictionary.Keys
                .Where(x => x <= UserService.UserData.InviteRewardCount)
                .Select(UserService.GetUserFriendInvite)
                .Where(x => x.State != 2);
        }

        #region UI Interaction

        public void OnBtnInviteClick()
        {
            SoundManager.PlayButtonGeneral();
            FacebookService.Invite(success =>
            {
                if (success)
                {
                    UserService.IncrementInviteCount();
                    Init();
                }
            });
        }

        public void OnBtnClaimClick()
        {
            SoundManager.PlayButtonGeneral();
            // ToList takes the whole set first, so marking one reward claimed does not act on the
            // query still being walked.
            foreach (UserFriendInvite userFriendInvite in ClaimableInvites().ToList())
            {
                UserService.EarnGem(userFriendInvite.FriendInvite.RewardGem);
                UserService.ChangeInviteToClaimState(userFriendInvite);
            }
            Init();
            ViewManager.HUDView.UpdateFBInviteButton();
        }

        #endregion
    }
}
