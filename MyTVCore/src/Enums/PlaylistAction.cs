/*
 * Two playlist actions: none, or adding one.
 */
namespace MyTV.Core.Enums
{
    public enum PlaylistAction
    {
        None,
        Add
    }
}
