/*
 * A plain bar in the secondary text colour that fills the whole view.
 */
using CoreGraphics;
using UIKit;

namespace MyTV.Apple.Views.EPG
{
    public class EPGTickView : UIView
    {
        private UIView tickView;
        private bool constraintsSetup;

        public EPGTickView()
        {
            Setup();
        }

        private void Setup()
        {
            tickView = new UIView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                BackgroundColor = MyTV.Core.Constants.Color.SecondaryText,
            };

            AddSubview(tickView);
        }

        /// <summary>
        /// Activates the four edge constraints once, on the first constraint pass. The flag stops
        /// later passes from adding duplicate constraints.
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
                tickView.TopAnchor.ConstraintEqualTo(TopAnchor),
                tickView.BottomAnchor.ConstraintEqualTo(BottomAnchor),
                tickView.LeadingAnchor.ConstraintEqualTo(LeadingAnchor),
                tickView.TrailingAnchor.ConstraintEqualTo(TrailingAnchor),
            });

            constraintsSetup = true;
        }
    }
}
