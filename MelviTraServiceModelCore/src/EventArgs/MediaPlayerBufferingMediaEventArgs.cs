/*
 * Player event data that adds the buffering cache value, stored unchecked in a read-only field.
 */
using System;

namespace MelviTra.ServiceModel.Core.EventArgs
{
    public class MediaPlayerBufferingMediaEventArgs : MediaPlayerMediaEventArgs
    {
        public readonly float Cache;

        public MediaPlayerBufferingMediaEventArgs(float cache)
        {
            Cache = cache;
        }
    }
}
