/*
 * Mini player that shows the programme's finish-time text in the inherited time label.
 */
using System;
using MelviTra.Player.Apple.Views;
using CoreGraphics;
using MyTV.Core.Decorators;

namespace MyTV.Apple.Views.Player
{
    public class MyTVMiniPlayerView : MiniPlayerView
    {
        private PlayerInfoDecorator playerInfoDecorator;

        public PlayerInfoDecorator PlayerInfoDecorator
        {
            set
            {
                playerInfoDecorator = value;

                // When the decorator is null or has no FinishesIn text, the label is cleared.
                timeLabel.Text = playerInfoDecorator?.FinishesIn ?? string.Empty;
            }
        }

        public MyTVMiniPlayerView()
        {
        }

        public MyTVMiniPlayerView(CGRect frame)
            : base(frame)
        {
        }

        public MyTVMiniPlayerView(IntPtr handle)
            : base(handle)
        {
        }
    }
}
