/*
 * Overrides the base helper's playing callback to read the media player's current video width and
 * height.
 */
using MelviTra.ServiceModel.Core.EventArgs;
using AVFoundation;
using AVKit;
using MyTV.Core;

namespace MyTV.Apple
{
    public class ApplePlayerHelper : PlayerHelper
    {
        protected override void OnPlaying(object sender, MediaPlayerMediaEventArgs args)
        {
            mediaPlayer.VideoSize(out var width, out var height);
        }
    }
}
