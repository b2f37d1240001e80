using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The results of an event that has ended. Its tower can still be summoned here while the
    /// stones earned in it pay for the next gacha level.
    /// </summary>
    public class SpEventEndPanelView : SpEventMainPanelView
    {
        public Button BtnOkay;

        public void OnBtnOkayClick()
        {
            OnCloseButtonClick();
        }
    }
}
