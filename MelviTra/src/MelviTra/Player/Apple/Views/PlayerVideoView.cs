/*
 * LibVLCSharp video surface that implements IPlayerVideoView and paints a black background.
 */
using MelviTra.Contracts.Core.Player;
using LibVLCSharp.Platforms.iOS;

namespace MelviTra.Player.Apple.Views
{
    public class PlayerVideoView : VideoView, IPlayerVideoView
    {
        public PlayerVideoView()
        {
            this.Setup();
        }

        private void Setup()
        {
            this.BackgroundColor = UIKit.UIColor.Black;
        }
    }
}
