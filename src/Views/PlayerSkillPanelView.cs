namespace MTD.Views
{
    public class PlayerSkillPanelView : BaseTogglePanelView
    {
    }
}
