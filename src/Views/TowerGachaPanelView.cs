using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The three tower summons and their prices. A pull that the player cannot pay opens the store
    /// of the missing currency.
    /// </summary>
    public class TowerGachaPanelView : BasePanelView
    {
        public Text OrbGachaCostText;
        public Text OrbGachaRareCostText;
        public Text GemGachaEpicCostText;

        private bool _needResumeGame;
        private long _orbCost;
        private long _gemCost;

        /// <summary>
        /// Opened from the HUD it pauses the game, and Close resumes it; opened under the reveal
        /// overlay it leaves the time alone.
        /// </summary>
        public void Init(bool needResumeGame)
        {
            _needResumeGame = needResumeGame;
            if (_needResumeGame)
            {
                ViewManager.PauseGame();
            }

            // The same prices ViewManager.GachaTowerPiece checks.
            _orbCost = (int)UserService.GetGeneralConfig("GachaOrb");
            _gemCost = (int)UserService.GetGeneralConfig("GachaGem");
            OrbGachaCostText.text = _orbCost.ToString();
            OrbGachaRareCostText.text = (_orbCost * 3).ToString();
            GemGachaEpicCostText.text = _gemCost.ToString();
        }

        public void OnOrbGachaButtonClick()
        {
            Pull("OrbGacha", "Orb", _orbCost);
        }

        public void OnOrbGachaRareButtonClick()
        {
            Pull("OrbGachaRare", "Orb", _orbCost * 3);
        }

        public void OnGemGachaEpicButtonClick()
        {
            Pull("GemGachaEpic", "Gem", _gemCost);
        }

        private void Pull(string gachaType, string currencyType, long cost)
        {
            SoundManager.PlayButtonGeneral();
            if (!ViewManager.GachaTowerPiece(gachaType))
            {
                ViewManager.CurrencyStorePanelView.Show(true);
                ViewManager.CurrencyStorePanelView.Init(currencyType, cost);
            }
        }

        public override void Close()
        {
            base.Close();
            if (_needResumeGame)
            {
                ViewManager.CheckResumeGame();
            }
        }
    }
}
