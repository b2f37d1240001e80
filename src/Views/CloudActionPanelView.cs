/*
 * Another empty panel; all its behaviour comes from BasePanelView.
 */
namespace MTD.Views
{
    public class CloudActionPanelView : BasePanelView
    {
    }
}
