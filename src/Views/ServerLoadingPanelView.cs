namespace MTD.Views
{
    /// <summary>
    /// Shown while the game waits for a server.
    /// </summary>
    public class ServerLoadingPanelView : BasePanelView
    {
        public void Init()
        {
        }
    }
}
