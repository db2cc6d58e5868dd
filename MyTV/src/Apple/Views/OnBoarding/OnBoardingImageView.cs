/*
 * Onboarding bubble whose main view is a rounded container with an image view above a label. The
 * constructor adds the container and label, and a subclass supplies the image view through the
 * ImageView setter. ConfigureMainView makes the constraints once: the base class's first
 * constraints pass calls it and it sets constraintsSetup, so the override's own check then skips a
 * second call.
 */
using Foundation;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;
using MelviTra.Components.Apple.Shared.Helpers;
using MelviTra.Components.Apple.Helpers;
using MyTV.Core.Enums;
using MelviTra.Components.Apple.ViewControllers;
using CoreAnimation;
using FFImageLoading;

namespace MyTV.Apple.Views.OnBoarding
{
    public class OnBoardingImageView
        : BaseOnBoardingChildView

    {
        readonly UIView containerView;
        UIImageView imageView;
        readonly UILabel label;

        bool constraintsSetup;

        const int LabelHeight = 80;

        public OnBoardingImageView(OnBoardingTargetDirection direction)
            : base(direction)
        {
            containerView = new UIView
            {
                TranslatesAutoresizingMaskIntoConstraints = false
            };
            label = new UILabel
            {
                TranslatesAutoresizingMaskIntoConstraints = false
            };
            containerView.AddSubview(label);
            AddSubview(containerView);
        }

        #region PropertyOverrides

        /// <summary>
        /// Must be set, in the same view tree, before the first constraints pass, because
        /// ConfigureMainView constrains it to the container and the label.
        /// </summary>
        protected UIImageView ImageView { set => imageView = value; }

        public override string Identifier => nameof(OnBoardingImageView);

        protected override UIView MainView => containerView;

        #endregion

        #region Overrides

        public override void UpdateConstraints()
        {
            base.UpdateConstraints();

            if (!constraintsSetup)
            {
                ConfigureMainView();
            }
        }

        protected override void ConfigureMainView()
        {
            containerView.Layer.CornerRadius = 10;
            containerView.Layer.MasksToBounds = true;
            containerView.AutoPinEdgesToSuperviewMargins(10, UIEdgeInsets.Zero);

            imageView.AutoPinEdge(ALEdge.Top, ALEdge.Top, containerView, 10);
            imageView.AutoPinEdge(ALEdge.Leading, ALEdge.Leading, containerView, 0);
            imageView.AutoPinEdge(ALEdge.Trailing, ALEdge.Trailing, containerView, 0);
            // The image ends where the label starts, so the label's height decides how much room
            // is left for the image.
            imageView.AutoPinEdge(ALEdge.Bottom, ALEdge.Top, label);

            // The label fills the container's sides and bottom; its top is tied to the image.
            label.AutoPinEdgesToSuperviewEdges(ExcludingEdge.Top);

            constraintsSetup = true;
        }

        #endregion
    }
}
