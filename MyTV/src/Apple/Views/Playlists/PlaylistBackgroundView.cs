/*
 * In the dark theme only, draws a half-transparent 40-point circle with its left edge at the
 * horizontal middle of the view.
 */
using CoreGraphics;
using MyTV.Core.Constants;
using MyTV.Core.Enums;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MyTV.Apple.Views.Playlists
{
    public class PlaylistBackgroundView : MvxView
    {
        public override void Draw(CGRect rect)
        {
            if (Extensions.MyTVExtensionContainer.Resolve<IAppSettings>().CurrentTheme == AppTheme.Dark)
            {
                // The oval starts at x = width / 2, so the circle lies to the right of the centre
                // line and is not centred on it.
                var path = UIBezierPath.FromOval(new CGRect(
                    rect.Width / 2,
                    0,
                    40,
                    40
                ));

                CGContext context = UIGraphics.GetCurrentContext();
                context.SetFillColor(new CGColor(Color.ProfileIconBackground.CGColor, .5f));
                context.AddPath(path.CGPath);
                context.FillPath();
            }
        }
    }
}
