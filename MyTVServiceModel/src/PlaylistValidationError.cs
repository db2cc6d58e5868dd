namespace MyTV.ServiceModel
{
    // P - PLAYLIST VALIDATION ERROR
    // -----------------------

    public class PlaylistValidationError : Error
    {
    }
}
