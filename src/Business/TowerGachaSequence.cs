/*
 * A data row for one sequence step, with a tower id and a piece count.
 */
namespace MTD.Business
{
    public class TowerGachaSequence
    {
        public int Sequence { get; set; }
        public int TowerId { get; set; }
        public int PieceCount { get; set; }
    }
}
