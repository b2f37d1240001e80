using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The end of an element map run: the damage dealt and the rank it earns on the map's level.
    /// The map select closes this panel once a map is picked.
    /// </summary>
    public class LoseElementWavePanelView : BasePanelView
    {
        public Text DamageText;
        public Text RankText;

        protected Map Map { get; private set; }

        public virtual void Init()
        {
            Map = UserService.GetMap(UserService.UserData.CurrentMapId);
            DamageText.text = Converters.ShortDamageNumber(UserService.UserData.TotalDamage);
            RankText.text = UserService.GetRank(Map.MapLevel, UserService.UserData.TotalDamage);
        }

        public void OnBtnSelectMapClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.NewSelectMapPanelView.Show(true);
            ViewManager.NewSelectMapPanelView.Init();
        }
    }
}
