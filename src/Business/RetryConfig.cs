/*
 * A data row holding a retry count and its gem cost.
 */
namespace MTD.Business
{
    public class RetryConfig
    {
        public int RetryCount { get; set; }
        public long GemCost { get; set; }
    }
}
