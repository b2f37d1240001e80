/*
 * Holds one shared float constant, 0.8, for the view code.
 */
namespace MTD.Views
{
    public static class ConstantConfig
    {
        public const float ALPHA_ZERO_POINT_EIGHT = 0.8f;
    }
}
