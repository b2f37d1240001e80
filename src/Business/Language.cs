/*
 * Language identifiers are kept as string constants, so code that stores or compares a language
 * uses one of these values rather than spelling out the literal.
 */
namespace MTD.Business
{
    public class Language
    {
        public const string EN = "EN";
        public const string zhTW = "zhTW";
        public const string zhCN = "zhCN";
        public const string FR = "FR";
        public const string PTBR = "PTBR";
        public const string KR = "KR";
        public const string JP = "JP";
        public const string Thai = "Thai";
        public const string German = "German";
        public const string Spanish = "Spanish";
    }
}
