using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class MapView : BaseUIView
    {
        public PlayerView PlayerView { get; private set; }
        public List<ObstacleView> ObstacleViewList = new List<ObstacleView>();
        public void Init() { }
        public void SpawnPlayer() { }
        public void StartWave() { }
        public void ClearEnemyWave(bool clearStandby) { }
        public void InitUpdateStandbyEnemyView() { }
        public void PlayTreasureChestAnimation(string animationName) { }
        public void RestoreAllObstacleView(bool animate) { }
        public void RemoveAllEnemyView() { }
        public void ResetSalemanAndBonusman() { }
        public void UpdateMapImage() { }
        public void DespawnStandbyEnemyView() { }
        public void DespawnStaticStandbyEnemyView() { }
        public void DespawnStaticStandbyMasterChallengeEnemyView() { }
    }
}
