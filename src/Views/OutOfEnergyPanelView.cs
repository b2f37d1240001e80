/*
 * Offers an energy refill for gems: Init shows the EnergyRefillGem price, and the refill button
 * either spends that many gems, restores energy and closes, or opens the gem store for that amount
 * when the player cannot afford it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class OutOfEnergyPanelView : BasePanelView
    {
        public Text TextRefillGem;

        public OutOfEnergyPanelView()
        {
        }

        public void Init()
        {
            TextRefillGem.text = ((int)UserService.GetGeneralConfig("EnergyRefillGem")).ToString();
        }
         
        public void OnBtnRefillClick()
        {
            // The price is read from config again on each click instead of being taken from the
            // text set in Init.
            int refillPrice = (int)UserService.GetGeneralConfig("EnergyRefillGem");
            SoundManager.PlayButtonGeneral();

            if (UserService.CanSpendGem(refillPrice))
            {
                UserService.SpendGem(refillPrice);
                UserService.RestoreEnergy();
                Close();
            }
            else
            {
                ViewManager.CurrencyStorePanelView.Show(true);
                ViewManager.CurrencyStorePanelView.Init("Gem", refillPrice);
            }
        }

    }
}
