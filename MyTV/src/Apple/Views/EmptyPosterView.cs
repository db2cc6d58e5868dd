/*
 * Draws a placeholder poster, which is a fixed 152 by 203 rectangle filled according to the
 * current app theme, with an optional title over it. Setting PosterTitle asks for a redraw, and
 * Draw reads the theme every time it runs.
 */
using CoreGraphics;
using Foundation;
using MyTV.Core.Constants;
using MyTV.Core.Enums;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MyTV.Apple.Views
{
    public class EmptyPosterView : MvxView
    {
        private string posterTitle;

        public string PosterTitle
        {
            set
            {
                posterTitle = value;
                SetNeedsDisplay();
            }
        }

        public override void Draw(CGRect rect)
        {
            // The rectangle is always 152 by 203 whatever the view's bounds are. It is rounded to
            // the main screen's scale before it is filled.
            var sizeRect = new CGRect(0, 0, 152, 203);
            UIScreen.MainScreen.Scale.ApplyRounding(ref sizeRect);

            using var path = UIBezierPath.FromRect(sizeRect);

            // The Light theme fills the rectangle with opaque white and the Dark theme tiles the
            // default poster image. Any other theme leaves the rectangle unfilled, but the title
            // is still drawn.
            switch (Extensions.MyTVExtensionContainer.Resolve<IAppSettings>().CurrentTheme)
            {
                case AppTheme.Light:
                    UIColor.FromWhiteAlpha(1, 1).SetFill();
                    path.Fill();
                    break;
                case AppTheme.Dark:
                    UIColor.FromPatternImage(UIImage.FromBundle(Image.DefaultPoster)).SetFill();
                    path.Fill();
                    break;
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(posterTitle))
            {
                // Titles of 60 characters or more are cut to their first 60 and given "..." at the
                // end; a 75-character title becomes 63. The stored field is overwritten, and a
                // later redraw gives the same result again.
                if (posterTitle.Length >= 60)
                {
                    posterTitle = posterTitle.Substring(0, 60) + "...";
                }

                var attr = new UIStringAttributes
                {
                    ForegroundColor = PosterTitleColor.DefaultPosterColor,
                    Font = Font.DefaultPosterFont,
                    KerningAdjustment = -0.3f,
                    ParagraphStyle = new NSMutableParagraphStyle
                    {
                        LineSpacing = 5,
                        MinimumLineHeight = 16,
                    }
                };

                // The title area starts 50 points down, uses the full view width and is 100 points
                // tall.
                var titleSize = new CGRect(0, 50, rect.Width, 100);

                new NSAttributedString(posterTitle, attr)
                    .DrawString(titleSize);

            }
        }
    }
}
