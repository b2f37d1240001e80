/*
 * Localized text of another kind, keyed by a type and a reference id.
 */
namespace MTD.Business
{
    public class OtherText : LocalizedText
    {
        public string OtherTextType { get; set; }
        public int ReferenceId { get; set; }
    }
}
