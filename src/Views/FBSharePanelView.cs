/*
 * A panel with no members of its own beyond those of BasePanelView.
 */
namespace MTD.Views
{
    public class FBSharePanelView : BasePanelView
    {
    }
}
