/*
 * Localized text for the UI, identified by UITextName.
 */
namespace MTD.Business
{
    public class UIText : LocalizedText
    {
        public string UITextName { get; set; }
    }
}
