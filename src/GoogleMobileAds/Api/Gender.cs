/*
 * Gender values Unknown, Male and Female, with Unknown as the default zero.
 */
#region
#endregion

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,

        Male,

        Female
    };
}
