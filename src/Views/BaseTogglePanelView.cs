namespace MTD.Views
{
    /// <summary>
    /// A menu panel of which ViewManager keeps at most one open (ToggleShow, ToggleClose).
    /// </summary>
    public class BaseTogglePanelView : BasePanelView
    {
    }
}
