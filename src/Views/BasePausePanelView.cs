namespace MTD.Views
{
    /// <summary>
    /// A panel that pauses the game while it is shown.
    /// </summary>
    public class BasePausePanelView : BasePanelView
    {
        public override void Show(bool animate)
        {
            base.Show(animate);
            ViewManager.PauseGame();
        }

        public override void Close()
        {
            base.Close();
            ViewManager.CheckResumeGame();
        }
    }
}
