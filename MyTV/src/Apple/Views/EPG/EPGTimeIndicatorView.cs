/*
 * Draws the current-time line: a coloured, shadowed vertical bar on the leading edge of the view.
 */
using CoreGraphics;
using MyTV.Core.Constants;
using UIKit;

namespace MyTV.Apple.Views.EPG
{
    public class EPGTimeIndicatorView : UIView
    {
        private UIView timeIndicatorView;
        private bool constraintsSetup;

        public EPGTimeIndicatorView()
        {
            Setup();
        }

        private void Setup()
        {
            timeIndicatorView = new UIView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                BackgroundColor = Color.TimeIndicatorColor,
            };
            timeIndicatorView.AddShadow(Color.TimeIndicatorShadowColor);

            AddSubview(timeIndicatorView);
        }

        /// <summary>
        /// Constraints are activated once, guarded by the flag. The bar has a fixed
        /// TimeIndicatorLineWidth and the full height, and it is pinned to the leading edge, so any
        /// extra width in this view stays empty.
        /// </summary>
        public override void UpdateConstraints()
        {
            base.UpdateConstraints();

            if (constraintsSetup)
            {
                return;
            }

            NSLayoutConstraint.ActivateConstraints(new[]
            {
                timeIndicatorView.WidthAnchor.ConstraintEqualTo(Layout.Epg.TimeIndicatorLineWidth),
                timeIndicatorView.TopAnchor.ConstraintEqualTo(TopAnchor),
                timeIndicatorView.BottomAnchor.ConstraintEqualTo(BottomAnchor),
                timeIndicatorView.LeadingAnchor.ConstraintEqualTo(LeadingAnchor)
            });

            constraintsSetup = true;
        }
    }
}
