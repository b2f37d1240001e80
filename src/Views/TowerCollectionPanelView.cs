namespace MTD.Views
{
    public class TowerCollectionPanelView : BaseTogglePanelView
    {
    }
}
