/*
 * Adds no members, so BasePanelView alone decides how this panel behaves.
 */
namespace MTD.Views
{
    public class SkillDamagePanelView : BasePanelView
    {
    }
}
