/*
 * Select-map card for Normal and Insane map groups, using the normal map's boss sprite as its
 * icon. Normal groups are titled with the boss name. Insane groups use fixed localized texts and
 * show a reward tower until both the normal and hard maps have been completed.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Melsatra;

using MTD.Business;

namespace MTD.Views
{
    public class NewSelectMapClassicElementView : NewSelectMapElementView
    {
        public GameObject RewardTowerBg;
        public Image ImageRewardTower;

        public override void Init(MapGroup mg, Action<int> cb)
        {
            // The base init must run first, since it loads the NormalMap that supplies the boss
            // id.
            base.Init(mg, cb);

            // set boss image
            MainIcon.sprite = ViewManager.CharacterAtlas.GetSprite("enemy_" + NormalMap.Map.BossEnemyId);
            MainIcon.SetNativeSize();
        }

        public override void Resubscribe()
        {
            base.Resubscribe();

            if (MapGroup.MapType == "Normal")
            {
                TextDesc.text = string.Empty;
                TextTitle.text = UserService.GetEnemyText("Name", NormalMap.Map.BossEnemyId);

                RewardTowerBg.SetActive(false);
            }
            else if (MapGroup.MapType == "Insane")
            {
                TextTitle.text = UserService.GetUIText("SelectMapPanelText2");
                TextDesc.text = UserService.GetUIText("SelectMapPanelText3");

                if (NormalMap.CompleteCount > 0 && HardMap.CompleteCount > 0)
                {
                    RewardTowerBg.SetActive(false);
                }
                else
                {
                    RewardTowerBg.SetActive(true);

                    // Shows the normal map's reward tower while that map is uncompleted, and the
                    // hard map's reward tower after that.
                    int towerId = NormalMap.CompleteCount == 0 ? NormalMap.Map.RewardTowerId : HardMap.Map.RewardTowerId;
                    UserTower tower = UserService.GetUserTower(towerId);
                    ImageRewardTower.sprite = ViewManager.GetTowerSprite(tower);
                    ImageRewardTower.SetNativeSize();
                }
            }
        }
    }
}
