/*
 * Declares a panel view that adds nothing of its own to BasePanelView.
 */
namespace MTD.Views
{
    public class TowerInfoView : BasePanelView
    {
    }
}
