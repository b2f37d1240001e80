/*
 * Localized text for a tower, keyed by TowerId and a text type.
 */
namespace MTD.Business
{
    public class TowerText : LocalizedText
    {
        public string TowerTextType { get; set; }
        public int TowerId { get; set; }
    }
}
