using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The player's best submitted damage on the map's level (Normal or Hard).
    /// </summary>
    public class LeaderboardPanelView : BasePanelView
    {
        public Text BestDamageText;

        public void Init(Map map)
        {
            BestDamageText.text = Converters.ShortDamageNumber(map.MapLevel == "Hard"
                ? UserService.UserData.ElementHardMaxDamage
                : UserService.UserData.ElementNormalMaxDamage);
        }
    }
}
