/*
 * A data row holding an invite amount and its gem reward.
 */
namespace MTD.Business
{
    public class FriendInvite
    {
        public int InviteAmount { get; set; }
        public long RewardGem { get; set; }
    }
}
