/*
 * A data row for one tutorial step: its name, sequence and wave.
 */
namespace MTD.Business
{
    public class Tutorial
    {
        public string TutorialName { get; set; }
        public int Sequence { get; set; }
        public int Wave { get; set; }
    }
}
