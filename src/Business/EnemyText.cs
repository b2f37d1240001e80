/*
 * Localized text for an enemy, keyed by EnemyId and a text type.
 */
namespace MTD.Business
{
    public class EnemyText : LocalizedText
    {
        public string EnemyTextType { get; set; }
        public int EnemyId { get; set; }
    }
}
