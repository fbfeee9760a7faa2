/*
 * Sizes a banner ad can take: a standard banner or a smart banner.
 */
namespace MyLibs
{
    public enum AdSizeBanner
    {
        BANNER,
        SMART_BANNER
    }
}
