/*
 * A panel whose No button closes it just as its close button does.
 */
namespace MTD.Views
{
    public class YesNoAlertPanelView : BasePanelView
    {
        public void OnBtnNoClick()
        {
            OnCloseButtonClick();
        }
    }
}
