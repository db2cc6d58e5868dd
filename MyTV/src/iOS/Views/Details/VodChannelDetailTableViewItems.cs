/*
 * Enumerates the Close, Title, Poster, Actions and Description items for the detail table.
 */
namespace MyTV.iOS.Views.Details
{
    internal enum VodChannelDetailTableViewItems
    {
        Close,
        Title,
        Poster,
        Actions,
        Description
    }
}
