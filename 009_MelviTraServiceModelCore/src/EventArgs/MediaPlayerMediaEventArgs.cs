namespace MelviTra.ServiceModel.Core.EventArgs
{
    /// <summary>
    /// Carries no data. Raising it signals only that the event occurred.
    /// </summary>
    public class MediaPlayerMediaEventArgs : System.EventArgs
    {
    }
}
