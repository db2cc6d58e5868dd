/*
 * Playlist icon that draws a half-transparent circle in the dark theme and uses the layer's border
 * for its outline.
 */
using System;
using MelviTra.Components.Apple.Constants;
using MelviTra.Extensions.Core;
using CoreGraphics;
using Foundation;
using MyTV.Core.Constants;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MyTV.Apple.Views.Playlists
{
    public class PlaylistIconView : MvxView
    {
        UIColor borderColor;

        /// <summary>
        /// The value is converted with ToPixel before it goes to the layer, and it takes effect at
        /// once, without a redraw.
        /// </summary>
        public nfloat BorderWidth
        {
            set
            {
                Layer.BorderWidth = value.ToPixel();
            }
        }

        public UIColor BorderColor
        {
            set
            {
                // The colour is stored and applied to the layer only inside Draw, so the request
                // for a redraw is what makes it appear.
                borderColor = value;
                SetNeedsDisplay();
            }
        }

        public override void Draw(CGRect rect)
        {
            // The 40-point circle has its left edge at the horizontal middle of the view, in the
            // same way as in PlaylistBackgroundView.
            using var path = UIBezierPath.FromOval(new CGRect(
                  rect.Width / 2,
                  0,
                  40,
                  40
              ));

            if (Extensions.MyTVExtensionContainer.Resolve<IAppSettings>().CurrentTheme == Core.Enums.AppTheme.Dark)
            {
                CGContext context = UIGraphics.GetCurrentContext();
                context.SetFillColor(new CGColor(Color.ProfileIconBackground.CGColor, .5f));
                context.AddPath(path.CGPath);
                context.FillPath();
            }

            Layer.BorderColor = borderColor.CGColor;
        }
    }
}
