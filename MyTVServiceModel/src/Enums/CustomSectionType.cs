/*
 * Two section kinds; Favourites is 0 and RecentChannels is 1.
 */
namespace MyTV.ServiceModel.Enums
{
    public enum CustomSectionType
    {
        Favourites,
        RecentChannels
    }
}
