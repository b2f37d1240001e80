namespace MTD.Views
{
    public class EnemyCollectionPanelView : BaseTogglePanelView
    {
    }
}
