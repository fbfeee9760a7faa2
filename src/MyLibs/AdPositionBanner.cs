/*
 * Where a banner ad is placed: the top or bottom of the screen.
 */
namespace MyLibs
{
    public enum AdPositionBanner
    {
        TOP,
        BOTTOM
    }
}
