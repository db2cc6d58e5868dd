/*
 * Adds no members to Error; only its type sets it apart.
 */
namespace MyTV.ServiceModel
{
    public class PlaylistDownloadError : Error
    {
    }
}
