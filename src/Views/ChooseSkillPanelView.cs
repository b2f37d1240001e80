/*
 * An empty panel that only inherits BasePanelView's showing and closing.
 */
namespace MTD.Views
{
    public class ChooseSkillPanelView : BasePanelView
    {
    }
}
