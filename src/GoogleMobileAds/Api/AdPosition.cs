/*
 * Six screen anchors for placing an ad: top, bottom and four corners.
 */
#region
#endregion

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        
        Top,

        Bottom,

        TopLeft,

        TopRight,

        BottomLeft,

        BottomRight
    };
}
