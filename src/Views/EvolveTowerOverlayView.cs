namespace MTD.Views
{
    public class EvolveTowerOverlayView : BasePanelView
    {
    }
}
