/*
 * Horizontal strip of ruler segments that fills its parent and spaces its subviews equally.
 */
using System.Timers;
using MelviTra.Extensions.Animation;
using CoreGraphics;
using MyTV.Core.Decorators;
using MyTV.Core.Extensions;
using UIKit;

namespace MyTV.Apple.Views.EPG
{
    public class EPGRulerView : UIView
    {
        private UIStackView stackView;
        private bool constraintsSetup;

        public EPGRulerView()
        {
            Setup();
        }

        private void Setup()
        {
            stackView = new UIStackView
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
                Axis = UILayoutConstraintAxis.Horizontal,
                Distribution = UIStackViewDistribution.EqualSpacing,
            };

            AddSubview(stackView);
        }

        /// <summary>
        /// Builds the constraints only on the first pass, which the constraintsSetup flag records.
        /// The subviews get equal widths and flush horizontal spacing, and the stack is pinned to
        /// all four edges. Only the subviews present on that first pass are constrained.
        /// </summary>
        public override void UpdateConstraints()
        {
            base.UpdateConstraints();

            if (constraintsSetup)
            {
                return;
            }

            var constraints = stackView.Subviews.CreateEqualWidthConstraints(stackView);
            constraints.AddRange(stackView.Subviews.CreateFlushHorizontalSpacingConstraints(stackView, false));
            constraints.AddRange(new[]
            {
                stackView.TopAnchor.ConstraintEqualTo(TopAnchor),
                stackView.BottomAnchor.ConstraintEqualTo(BottomAnchor),
                stackView.LeadingAnchor.ConstraintEqualTo(LeadingAnchor),
                stackView.TrailingAnchor.ConstraintEqualTo(TrailingAnchor)
            });

            NSLayoutConstraint.ActivateConstraints(constraints.ToArray());
            constraintsSetup = true;
        }
    }
}
