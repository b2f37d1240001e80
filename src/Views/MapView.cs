using System.Collections.Generic;
using System.Linq;
using Melsatra;
using MTD.Business;
using MTD.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The battlefield: the obstacles, the player, the salesman and bonusman, and the waves. A wave
    /// sends its enemies down the path one by one; it completes when none is left and is lost as
    /// soon as one reaches the end of the path.
    /// </summary>
    public class MapView : BaseUIView
    {
        public GameObject EnemyPrefab;
        public GameObject ObstaclePrefab;
        public GameObject PlayerPrefab;
        /// <summary>The enemies' path, from where they appear to the end they must not reach.</summary>
        public Vector3[] PathPoints;
        /// <summary>Where the obstacle of each slot stands on the path, slot 1 first.</summary>
        public Vector3[] ObstaclePositions;
        public Vector3 PlayerPosition;
        public float SpawnInterval = 1f;
        public Image MapImage;
        public Image TreasureChest;

        public PlayerView PlayerView { get; private set; }
        public List<ObstacleView> ObstacleViewList = new List<ObstacleView>();
        /// <summary>The enemies of the running wave that are on the path and alive.</summary>
        public List<EnemyView> EnemyViewList = new List<EnemyView>();

        private readonly Queue<EnemyWave> _spawnQueue = new Queue<EnemyWave>();
        private readonly List<EnemyView> _standbyEnemyViewList = new List<EnemyView>();
        private float _spawnTime;
        private bool _isWaveRunning;

        #region Init
        public void Init()
        {
            foreach (UserObstacle userObstacle in UserService.UserObstacleList)
            {
                ObstacleView obstacleView = Instantiate(ObstaclePrefab, ObstaclePositions[userObstacle.Slot - 1], Quaternion.identity, transform).GetComponent<ObstacleView>();
                obstacleView.Init(userObstacle);
                ObstacleViewList.Add(obstacleView);
            }

            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserSalesman, () => UserService.UserSalesman.ActionType, OnSalesmanActionTypeChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserBonusman, () => UserService.UserBonusman.ActionType, OnBonusmanActionTypeChanged));

            UpdateMapImage();
            InitUpdateStandbyEnemyView();
        }

        /// <summary>
        /// The popover over the player is placed once the player stands on the map.
        /// </summary>
        public void SpawnPlayer()
        {
            PlayerView = Instantiate(PlayerPrefab, PlayerPosition, Quaternion.identity, transform).GetComponent<PlayerView>();
            SC.Resolve<PopoverManager>().ShowPlayerPopover(PlayerView);
        }

        public void UpdateMapImage()
        {
            MapImage.sprite = ViewManager.UIAtlas.GetSprite("map_" + UserService.UserData.CurrentMapId);
        }

        public void PlayTreasureChestAnimation(string animationName)
        {
            TreasureChest.sprite = ViewManager.UIAtlas.GetSprite("treasure_chest_" + animationName);
        }

        public void RestoreAllObstacleView(bool animate)
        {
            foreach (ObstacleView obstacleView in ObstacleViewList)
            {
                obstacleView.TriggerRestoreObstacle(animate);
            }
        }
        #endregion

        #region Wave
        /// <summary>
        /// Queues every enemy of the current wave: the Normal rows, then Hero, then Special, each
        /// row Count times, then the event's knome when it comes. Summons come with their summoner.
        /// WaveActive set again while the wave runs (the tutorial skip) sends nothing more.
        /// </summary>
        public void StartWave()
        {
            if (_isWaveRunning)
            {
                return;
            }
            DespawnStandbyEnemyView();
            foreach (EnemyWave enemyWave in CurrentWaveRows())
            {
                for (int i = 0; i < enemyWave.Count; i++)
                {
                    _spawnQueue.Enqueue(enemyWave);
                }
            }
            if (IsKnomeComing())
            {
                _spawnQueue.Enqueue(UserService.GetEnemyWaveList("Knome")[0]);
            }
            _spawnTime = 0f;
            _isWaveRunning = true;
        }

        /// <summary>
        /// A lost wave goes as HUDView.OnLoseWaveButtonClick does it and a cleared wave as
        /// OnCompleteWaveButtonClick does it. The record and the first-clear orbs are taken before
        /// CompleteWave, which moves on to the next wave.
        /// </summary>
        private void Update()
        {
            if (!_isWaveRunning)
            {
                return;
            }

            _spawnTime -= Time.deltaTime;
            if (_spawnQueue.Count > 0 && _spawnTime <= 0f)
            {
                _spawnTime = SpawnInterval;
                SpawnEnemy(_spawnQueue.Dequeue());
            }

            if (EnemyViewList.Exists(x => x.IsAtEnd))
            {
                UserService.LoseWave();
                ClearEnemyWave(true);
                ViewManager.ShowLoseWavePanel();
            }
            else if (_spawnQueue.Count == 0 && EnemyViewList.Count == 0)
            {
                ClearEnemyWave(true);
                UserService.CheckUpdateWaveRecord();
                UserService.EarnOrb(UserService.GetClearWaveEarnOrb());
                UserService.CompleteWave();
                InitUpdateStandbyEnemyView();
            }
        }

        /// <summary>
        /// Only while an event runs: always once the cheat forced it (the flag then goes off),
        /// else with the event's chance on the current map.
        /// </summary>
        private bool IsKnomeComing()
        {
            if (!ServerEventService.EventOn || ServerEventService.IsEventWaitingStart())
            {
                return false;
            }
            if (UserService.CheatForceKnomes)
            {
                UserService.ToggleForceKnomesNextWave();
                return true;
            }
            UltraEnemyRate ultraEnemyRate = UserService.GetUltraEnemyRate(ServerEventService.EventId);
            return ultraEnemyRate != null && Random.value < ultraEnemyRate.Rate;
        }

        private void SpawnEnemy(EnemyWave enemyWave)
        {
            EnemyViewList.Add(CreateEnemyView(enemyWave));
            foreach (EnemyWave summonEnemyWave in UserService.GetSummonEnemyWaveList(enemyWave))
            {
                for (int i = 0; i < summonEnemyWave.Count; i++)
                {
                    SpawnEnemy(summonEnemyWave);
                }
            }
        }

        private EnemyView CreateEnemyView(EnemyWave enemyWave)
        {
            EnemyView enemyView = Instantiate(EnemyPrefab, PathPoints[0], Quaternion.identity, transform).GetComponent<EnemyView>();
            enemyView.Init(enemyWave);
            return enemyView;
        }

        private IEnumerable<EnemyWave> CurrentWaveRows()
        {
            UserData userData = UserService.UserData;
            return new[] { "Normal", "Hero", "Special" }.SelectMany(x => UserService.GetEnemyWaveList(x, userData.CurrentMapId, userData.CurrentWave));
        }

        public void ClearEnemyWave(bool clearStandby)
        {
            foreach (EnemyView enemyView in EnemyViewList)
            {
                Destroy(enemyView.gameObject);
            }
            EnemyViewList.Clear();
            _spawnQueue.Clear();
            _isWaveRunning = false;

            if (clearStandby)
            {
                DespawnStandbyEnemyView();
            }
        }

        public void RemoveAllEnemyView()
        {
            ClearEnemyWave(true);
        }
        #endregion

        #region Standby Enemy
        /// <summary>
        /// Between waves, one enemy of each kind of the coming wave stands still at the start of
        /// the path. A wave already running shows none.
        /// </summary>
        public void InitUpdateStandbyEnemyView()
        {
            DespawnStandbyEnemyView();
            if (_isWaveRunning)
            {
                return;
            }

            foreach (EnemyWave enemyWave in CurrentWaveRows())
            {
                EnemyView enemyView = CreateEnemyView(enemyWave);
                enemyView.enabled = false;
                _standbyEnemyViewList.Add(enemyView);
            }
        }

        public void DespawnStandbyEnemyView()
        {
            foreach (EnemyView enemyView in _standbyEnemyViewList)
            {
                Destroy(enemyView.gameObject);
            }
            _standbyEnemyViewList.Clear();
        }

        /// <summary>
        /// The enemy data holds no static enemies, so there is none to despawn.
        /// </summary>
        public void DespawnStaticStandbyEnemyView()
        {
        }

        public void DespawnStaticStandbyMasterChallengeEnemyView()
        {
        }
        #endregion

        #region NPC
        /// <summary>
        /// In a master challenge the salesman offers a tower or power-up for the coming wave;
        /// elsewhere he trades coins, or offers his bundle when he has no trade.
        /// </summary>
        private void OnSalesmanActionTypeChanged()
        {
            UserSalesman userSalesman = UserService.UserSalesman;
            if (userSalesman.ActionType == "Come")
            {
                if (UserService.CurrentMapType == "MasterChallenge")
                {
                    ViewManager.SelectBuffOrTowerView.Show(true);
                    ViewManager.SelectBuffOrTowerView.Init(CurrentWavePowerups());
                }
                else if (userSalesman.SalesmanOffer != null)
                {
                    ViewManager.SalesmanPanelView.Show(true);
                    ViewManager.SalesmanPanelView.Init();
                }
                else if (UserService.IsShowSellerBundle())
                {
                    ViewManager.SalesmanBundlePanelView.Show(true);
                    ViewManager.SalesmanBundlePanelView.Init();
                }
            }
            else
            {
                CheckNpcLeave(userSalesman.ActionType);
            }
        }

        private void OnBonusmanActionTypeChanged()
        {
            if (UserService.UserBonusman.ActionType == "Come")
            {
                if (UserService.CurrentMapType == "MasterChallenge")
                {
                    ViewManager.MasterBonusmanPanelView.Show(true);
                    ViewManager.MasterBonusmanPanelView.Init(CurrentWavePowerups());
                }
                else
                {
                    ViewManager.BonusmanPanelView.Show(true);
                    ViewManager.BonusmanPanelView.Init();
                }
            }
            else
            {
                CheckNpcLeave(UserService.UserBonusman.ActionType);
            }
        }

        /// <summary>
        /// A leaving NPC is back to Cooldown on the next frame, so that the panels that follow the
        /// same action still read "Leave" and close. Only one NPC comes at a time.
        /// </summary>
        private void CheckNpcLeave(string actionType)
        {
            if (actionType == "Leave" || actionType == "LeaveSadly")
            {
                Invoke(nameof(ResetSalemanAndBonusman), 0f);
            }
        }

        private WavePowerups CurrentWavePowerups()
        {
            return UserService.GetWavePowerups(UserService.UserData.CurrentMapId, UserService.UserData.CurrentWave);
        }

        public void ResetSalemanAndBonusman()
        {
            UserService.UpdateSalesmanAction("Cooldown");
            UserService.UpdateBonusmanAction("Cooldown");
        }
        #endregion
    }
}
