namespace MTD.Views
{
    public class EnemyDetailPanelView : BasePanelView
    {
    }
}
