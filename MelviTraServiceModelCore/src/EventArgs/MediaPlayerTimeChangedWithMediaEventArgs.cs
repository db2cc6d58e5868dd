/*
 * Player event data that carries the current time and the duration, both fixed at construction;
 * the base Uri and MediaPlayer stay settable.
 */
namespace MelviTra.ServiceModel.Core.EventArgs
{
    public class MediaPlayerTimeChangedWithMediaEventArgs : MediaPlayerMediaEventArgs
    {
        public readonly long Time;
        public readonly long Duration;

        public MediaPlayerTimeChangedWithMediaEventArgs(long time, long duration)
        {
            Time = time;
            Duration = duration;
        }
    }
}
