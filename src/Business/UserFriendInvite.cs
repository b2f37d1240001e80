/*
 * Claim state of one invite reward, keyed by the invite amount it needs. FriendInvite is not
 * stored.
 */
using SQLite;

namespace MTD.Business
{
    public class UserFriendInvite
    {
        [PrimaryKey]
        public int InviteAmount { get; set; }

        /// <summary>0 waiting, 2 claimed.</summary>
        public int State { get; set; }

        [Ignore]
        public FriendInvite FriendInvite { get; set; }
    }
}
