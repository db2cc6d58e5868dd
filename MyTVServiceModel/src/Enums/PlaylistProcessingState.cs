/*
 * Seven implicit values 0 to 6; None, value 0, is default.
 */
namespace MyTV.ServiceModel.Enums
{
    public enum PlaylistProcessingState
    {
        None,
        Error,
        Processing,
        Reloading,
        Downloading,
        Retrieving,
        Saving,
    }
}
