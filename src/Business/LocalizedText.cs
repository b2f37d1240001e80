namespace MTD.Business
{
    /// <summary>
    /// The text columns of every language; the text getters of UserService pick one by the
    /// current language.
    /// </summary>
    public class LocalizedText
    {
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFR { get; set; }
        public string TextPTBR { get; set; }
        public string TextJP { get; set; }
        public string TextKR { get; set; }
        public string TextThai { get; set; }
        public string TextGerman { get; set; }
        public string TextSpanish { get; set; }
    }
}
