/*
 * A data row holding an obstacle's slot and its health.
 */
namespace MTD.Business
{
    public class Obstacle
    {
        public int Slot { get; set; }
        public int Health { get; set; }
    }
}
