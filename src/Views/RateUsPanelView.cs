/*
 * An empty panel type; everything it does comes from BasePanelView.
 */
namespace MTD.Views
{
    public class RateUsPanelView : BasePanelView
    {
    }
}
