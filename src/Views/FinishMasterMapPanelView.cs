namespace MTD.Views
{
    /// <summary>
    /// A won master challenge shows the same result as a lost one.
    /// </summary>
    public class FinishMasterMapPanelView : LoseMasterWavePanelView
    {
    }
}
