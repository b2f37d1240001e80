/*
 * A panel whose No button closes it the same way its close button does.
 */
namespace MTD.Views
{
    public class FBRestoreSavePanelView : BasePanelView
    {
        public void OnBtnNoClick()
        {
            OnCloseButtonClick();
        }
    }
}
