/*
 * Notification text in three languages only; it does not derive from LocalizedText.
 */
namespace MTD.Business
{
    public class ScheduleNotification
    {
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
    }
}
