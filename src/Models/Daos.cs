/*
 * Binds each table's row type to BaseDao's static GetAll, Create and Save. None of these classes
 * adds a member; each one is a named entry point into BaseDao<T> for its type. For example,
 * UserTowerDao.Save(tower) marks that UserTower dirty in the unit of work.
 */
using MTD.Business;

namespace MTD.Models
{
    public class AchievementDao : BaseDao<Achievement> { }
    public class UserAchievementDao : BaseDao<UserAchievement> { }
    public class BonusDao : BaseDao<Bonus> { }
    public class UserBonusDao : BaseDao<UserBonus> { }
    /// <summary>
    /// UserStats and UserData rows get their auto-incremented Id only when Create inserts them.
    /// </summary>
    public class UserStatsDao : BaseDao<UserStats> { }
    public class UserDataDao : BaseDao<UserData> { }
    public class GeneralConfigDao : BaseDao<GeneralConfig> { }
    public class InitialConfigDao : BaseDao<InitialConfig> { }
    public class EnemyDao : BaseDao<Enemy> { }
    /// <summary>
    /// UserEnemy rows are keyed by EnemyId. Their Enemy property is marked Ignore, so GetAll leaves
    /// it unfilled.
    /// </summary>
    public class UserEnemyDao : BaseDao<UserEnemy> { }
    public class EnemySkillDao : BaseDao<EnemySkill> { }
    public class EventDao : BaseDao<Event> { }
    public class UserEventDao : BaseDao<UserEvent> { }
    public class UltraEnemyRateDao : BaseDao<UltraEnemyRate> { }
    public class FriendInviteDao : BaseDao<FriendInvite> { }
    public class UserFriendInviteDao : BaseDao<UserFriendInvite> { }
    public class TowerTextDao : BaseDao<TowerText> { }
    public class EnemyTextDao : BaseDao<EnemyText> { }
    public class UITextDao : BaseDao<UIText> { }
    public class OtherTextDao : BaseDao<OtherText> { }
    public class ScheduleNotificationDao : BaseDao<ScheduleNotification> { }
    public class MapDao : BaseDao<Map> { }
    public class UserMapDao : BaseDao<UserMap> { }
    public class ObstacleDao : BaseDao<Obstacle> { }
    public class UserObstacleDao : BaseDao<UserObstacle> { }
    public class RankConfigDao : BaseDao<RankConfig> { }
    public class SalesmanOfferDao : BaseDao<SalesmanOffer> { }
    public class PlayerSkillDao : BaseDao<PlayerSkill> { }
    public class UserPlayerSkillDao : BaseDao<UserPlayerSkill> { }
    public class PlayerSkillUpgradeDao : BaseDao<PlayerSkillUpgrade> { }
    public class RetryConfigDao : BaseDao<RetryConfig> { }
    public class EnemyWaveDao : BaseDao<EnemyWave> { }
    public class UserWaveDao : BaseDao<UserWave> { }
    public class WaveConfigDao : BaseDao<WaveConfig> { }
    public class WavePowerupsDao : BaseDao<WavePowerups> { }
    public class TowerDao : BaseDao<Tower> { }
    /// <summary>
    /// UserTowerGroup.Evolution saves two UserTower rows and then the group through these two DAOs.
    /// All three writes wait for the unit of work to be committed.
    /// </summary>
    public class UserTowerDao : BaseDao<UserTower> { }
    public class UserTowerGroupDao : BaseDao<UserTowerGroup> { }
    /// <summary>
    /// A UserTowerSlot row stores only TowerId, with 0 meaning an empty slot; its assigned group is
    /// not stored.
    /// </summary>
    public class UserTowerSlotDao : BaseDao<UserTowerSlot> { }
    public class TowerUpgradeDao : BaseDao<TowerUpgrade> { }
    public class TowerSkillDao : BaseDao<TowerSkill> { }
    public class TowerGachaLevelDao : BaseDao<TowerGachaLevel> { }
    public class TowerGachaSequenceDao : BaseDao<TowerGachaSequence> { }
    public class StoreProductDao : BaseDao<StoreProduct> { }
    /// <summary>
    /// UpdateManager saves a bundle row on each second its offer time counts down.
    /// </summary>
    public class UserStoreProductBundleDao : BaseDao<UserStoreProductBundle> { }
    public class UserTutorialDao : BaseDao<UserTutorial> { }
    public class TutorialDao : BaseDao<Tutorial> { }
}
