/*
 * Player info card: a blurred, shadowed panel whose vibrancy layer holds a header row, a 1-point
 * separator and a detail label. The header sets a left column of current and next programme titles
 * beside a right-aligned column of their dates. The five labels are public so callers can set
 * their text. Every constructor runs Setup, which builds the view tree and then calls
 * SetupConstraints.
 */
using MelviTra.Components.Apple.Shared.Helpers;
using CoreGraphics;
using MyTV.Core.Helpers;
using MyTV.Core.Localization;
using MyTV.RealtimeService.Models.Services;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Extensions;
using MvvmCross.Platforms.Ios.Binding.Views;
using System;
using UIKit;

namespace MyTV.Apple.Views.Player
{
    public class MyTVPlayerInfoView : MvxView
    {
        /// <summary>
        /// One blur is shared by the blur view and the vibrancy effect built from it, so the two
        /// match.
        /// </summary>
        readonly UIBlurEffect blurVisualEffect = UIBlurEffect.FromStyle(UIBlurEffectStyle.Regular);
        UIVisualEffectView blurView;
        UIVisualEffectView vibrancyView;
        UIStackView headerStackView;
        UIStackView programmeTitlesStackView;
        UIStackView programmeDatesStackView;
        public UILabel CurrentProgrammeTitleLabel { get; private set; }
        public UILabel NextProgrammeTitleLabel { get; private set; }
        public UILabel CurrentProgrammeDateLabel { get; private set; }
        public UILabel NextProgrammeDateLabel { get; private set; }
        public UILabel DetailLabel { get; private set; }
        UIView separatorView;

        public MyTVPlayerInfoView()
        {
            Setup();
        }

        public MyTVPlayerInfoView(CGRect frame) : base(frame)
        {
            Setup();
        }

        public MyTVPlayerInfoView(IntPtr handle) : base(handle)
        {
            Setup();
        }

        void Setup()
        {
            blurView = new UIVisualEffectView(blurVisualEffect)
            {
                BackgroundColor = UIColor.White,
            };
            vibrancyView = new UIVisualEffectView(UIVibrancyEffect.FromBlurEffect(blurVisualEffect))
            {
                BackgroundColor = UIColor.Clear,
            };
            vibrancyView.TranslatesAutoresizingMaskIntoConstraints = false;
            {
                AddSubview(blurView);
                AddSubview(vibrancyView);
            }

            // MasksToBounds stays false so the shadow can draw outside the bounds; as a result,
            // subviews are not clipped to the 5-point corners.
            Layer.CornerRadius = 5;
            Layer.MasksToBounds = false;
            Layer.ShadowColor = UIColor.Black.CGColor;
            // Zero offset and full opacity give an even black shadow on every side, softened by a
            // 5-point radius.
            Layer.ShadowOffset = CGSize.Empty;
            Layer.ShadowRadius = 5;
            Layer.ShadowOpacity = 1;

            separatorView = new UIView();
            separatorView.TranslatesAutoresizingMaskIntoConstraints = false;
            {
                // Content of a vibrancy view goes into its ContentView, as with the header and
                // detail label below.
                vibrancyView.ContentView.AddSubview(separatorView);
            }

            programmeTitlesStackView = new UIStackView();
            programmeTitlesStackView.Axis = UILayoutConstraintAxis.Vertical;
            programmeTitlesStackView.Spacing = 5;
            programmeTitlesStackView.Alignment = UIStackViewAlignment.Leading;
            programmeTitlesStackView.TranslatesAutoresizingMaskIntoConstraints = false;
            {
                CurrentProgrammeTitleLabel = new UILabel();
                CurrentProgrammeTitleLabel.Font = UIFont.SystemFontOfSize(14);
                CurrentProgrammeTitleLabel.LineBreakMode = UILineBreakMode.TailTruncation;
                // At most two lines, with an ellipsis at the end of a longer title.
                CurrentProgrammeTitleLabel.Lines = 2;
                CurrentProgrammeTitleLabel.TextAlignment = UITextAlignment.Left;
                // Required horizontal hugging keeps the label from stretching wider than its text
                // inside the stack.
                CurrentProgrammeTitleLabel.SetContentHuggingPriority((float)UILayoutPriority.Required, UILayoutConstraintAxis.Horizontal);

                NextProgrammeTitleLabel = new UILabel();
                NextProgrammeTitleLabel.Font = UIFont.SystemFontOfSize(14);
                NextProgrammeTitleLabel.LineBreakMode = UILineBreakMode.TailTruncation;
                NextProgrammeTitleLabel.Lines = 2;
                NextProgrammeTitleLabel.TextAlignment = UITextAlignment.Left;
                NextProgrammeTitleLabel.SetContentHuggingPriority((float)UILayoutPriority.Required, UILayoutConstraintAxis.Horizontal);

                programmeTitlesStackView.AddArrangedSubview(CurrentProgrammeTitleLabel);
                programmeTitlesStackView.AddArrangedSubview(NextProgrammeTitleLabel);
            }

            programmeDatesStackView = new UIStackView();
            programmeDatesStackView.Axis = UILayoutConstraintAxis.Vertical;
            programmeDatesStackView.Spacing = 5;
            programmeDatesStackView.Alignment = UIStackViewAlignment.Leading;
            // FillEqually gives both date labels the same height in the column.
            programmeDatesStackView.Distribution = UIStackViewDistribution.FillEqually;
            programmeDatesStackView.TranslatesAutoresizingMaskIntoConstraints = false;
            {
                CurrentProgrammeDateLabel = new UILabel();
                CurrentProgrammeDateLabel.Font = UIFont.SystemFontOfSize(14);
                // Right-aligned text keeps the dates flush with each other.
                CurrentProgrammeDateLabel.TextAlignment = UITextAlignment.Right;
                CurrentProgrammeDateLabel.SetContentHuggingPriority((float)UILayoutPriority.Required, UILayoutConstraintAxis.Horizontal);

                NextProgrammeDateLabel = new UILabel();
                NextProgrammeDateLabel.Font = UIFont.SystemFontOfSize(14);
                NextProgrammeDateLabel.TextAlignment = UITextAlignment.Right;
                NextProgrammeDateLabel.SetContentHuggingPriority((float)UILayoutPriority.Required, UILayoutConstraintAxis.Horizontal);

                programmeDatesStackView.AddArrangedSubview(CurrentProgrammeDateLabel);
                programmeDatesStackView.AddArrangedSubview(NextProgrammeDateLabel);
            }

            headerStackView = new UIStackView();
            headerStackView.Axis = UILayoutConstraintAxis.Horizontal;
            headerStackView.Spacing = 15;
            // Leading alignment on a horizontal stack aligns the two columns at the top.
            headerStackView.Alignment = UIStackViewAlignment.Leading;
            // Width is shared out by each column's natural width, with 15 points between the
            // columns.
            headerStackView.Distribution = UIStackViewDistribution.FillProportionally;
            headerStackView.TranslatesAutoresizingMaskIntoConstraints = false;
            {
                headerStackView.AddArrangedSubview(programmeTitlesStackView);
                headerStackView.AddArrangedSubview(programmeDatesStackView);
            }

            vibrancyView.ContentView.AddSubview(headerStackView);

            DetailLabel = new UILabel();
            DetailLabel.TranslatesAutoresizingMaskIntoConstraints = false;
            DetailLabel.Font = UIFont.SystemFontOfSize(12);
            DetailLabel.LineBreakMode = UILineBreakMode.WordWrap;
            // Wraps by word, up to five lines at 12 points.
            DetailLabel.Lines = 5;
            DetailLabel.TextAlignment = UITextAlignment.Left;

            {
                vibrancyView.ContentView.AddSubview(DetailLabel);
            }

            // Constraints come last, once every view has its superview, because pinning needs the
            // views in the same tree.
            SetupConstraints();
        }

        void SetupConstraints()
        {
            blurView.AutoPinEdgesToSuperviewEdges();

            const int padding = 10;
            // The vibrancy view is inset by twice the padding, 20 points, on each side. Right and
            // bottom offsets are negative to move those edges in, so a 320 by 200 card leaves a
            // 280 by 160 vibrancy area.
            vibrancyView.AutoPinEdge(ALEdge.Left, ALEdge.Left, this, padding * 2);
            vibrancyView.AutoPinEdge(ALEdge.Top, ALEdge.Top, this, padding * 2);
            vibrancyView.AutoPinEdge(ALEdge.Right, ALEdge.Right, this, -padding * 2);
            vibrancyView.AutoPinEdge(ALEdge.Bottom, ALEdge.Bottom, this, -padding * 2);

            headerStackView.AutoPinEdges(yOffset: padding);
            
            separatorView.AutoPinEdgesToSuperviewMargins(padding, UIEdgeInsets.Zero);
            // The separator starts 10 points below the header row and is 1 point tall.
            separatorView.AutoPinEdge(ALEdge.Top, ALEdge.Bottom, headerStackView, padding);
            separatorView.AutoSetDimension(ALDimension.Height, 1);

            DetailLabel.AutoPinEdgesToSuperviewMargins(padding, UIEdgeInsets.Zero);
            // The detail label starts right under the separator with no gap.
            DetailLabel.AutoPinEdge(ALEdge.Top, ALEdge.Bottom, separatorView);

            // Required vertical hugging stops the label growing taller than its text.
            DetailLabel.SetContentHuggingPriority((float)UILayoutPriority.Required, UILayoutConstraintAxis.Vertical);
        }
    }
}
