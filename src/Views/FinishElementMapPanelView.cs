using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The lose panel's damage and rank, with the power stones that ShowFinishMapPanel granted
    /// for the rank.
    /// </summary>
    public class FinishElementMapPanelView : LoseElementWavePanelView
    {
        public Text RewardText;

        public override void Init()
        {
            base.Init();
            RewardText.text = UserService.GetRankReward(Map.MapLevel, UserService.UserData.TotalDamage).ToString();
        }
    }
}
