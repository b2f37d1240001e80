/*
 * A configuration entry: a string key with a float value.
 */
namespace MTD.Business
{
    public class GeneralConfig
    {
        public string Key { get; set; }
        public float Value { get; set; }
    }
}
