/*
 * Player event data that adds the media length; Uri and MediaPlayer are set separately through the
 * base properties.
 */
namespace MelviTra.ServiceModel.Core.EventArgs
{
    public class MediaPlayerLengthChangedWithMediaEventArgs : MediaPlayerMediaEventArgs
    {
        public readonly long Length;

        public MediaPlayerLengthChangedWithMediaEventArgs(long length)
        {
            Length = length;
        }
    }
}
