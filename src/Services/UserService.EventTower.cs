using MTD.Business;
using MTD.Models;

namespace MTD.Services
{
    public partial class UserService
    {
        /// <summary>
        /// The event tower's ultra stones pay for exactly the pieces of its next gacha level.
        /// GetCanSummonEventTower tells when they suffice.
        /// </summary>
        public GachaInfo SummonEventTower(UserEvent userEvent)
        {
            UserTowerGroup userTowerGroup = GetUserTowerGroupByTowerId(userEvent.Event.TowerId);
            int pieceCount = userTowerGroup.NextPieceCount;
            userTowerGroup.UltraCurrency -= pieceCount;
            UserTowerGroupDao.Save(userTowerGroup);
            return AddTowerPiece(userTowerGroup, pieceCount);
        }
    }
}
