/*
 * A data row that pairs an event id with a tower id.
 */
namespace MTD.Business
{
    public class Event
    {
        public int EventId { get; set; }
        public int TowerId { get; set; }
    }
}
