/*
 * Table cell that shows a VOD channel poster and opens it when tapped. UpdateConstraints pins the
 * poster to the top-left at 40% of the content width with a fixed aspect ratio. These constraints
 * are added once, under the constraintsSet guard.
 */
using FFImageLoading.Cross;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MyTV.iOS.Views.Details
{
    // ReSharper disable once InconsistentNaming
    public partial class VodChannelPosterTableViewCell : MvxTableViewCell
    {
        public MvxCachedImageView PosterImageView { get; set; }
        public IMvxCommand OpenPosterCommand { set => PosterImageView.GetTapGestureRecognizer(numberOfTapsRequired: 1)?.CreateBinding(this).To((Core.ViewModels.VodChannelDetailBaseViewModel vm) => vm.OpenPosterCommand, tap => tap.Tag).Apply(); }

        public override void UpdateConstraints()
        {
            if (!constraintsSet)
            {
                PosterImageView.AtLeftOf(ContentView, 0f);
                PosterImageView.AtTopOf(ContentView, 0f);
                // For example, a 375-point-wide content view gives a 150-point-wide poster.
                PosterImageView.WithRelativeWidth(ContentView, multiplier: 0.4f);
                PosterImageView.WithAspectRatio(MelviTra.Components.UI.IOS.ImageView.AspectRatio.TwoToThree);
                constraintsSet = true;
            }
            base.UpdateConstraints();
        }

        private void Setup()
        {
            // Image views ignore touches by default, so interaction must be enabled for the tap
            // recognizer to fire.
            PosterImageView.UserInteractionEnabled = true;
            PosterImageView.Layer.AnchorPoint = new CoreGraphics.CGPoint(x: 0.5f, y: 0.5f);
            ContentView.AddSubviews(PosterImageView);
        }

        private void ResetAnchorPoint(UITapGestureRecognizer tap)
        {
            // Puts the tapped view's layer anchor back at its centre.
            tap.View.Layer.AnchorPoint = new CoreGraphics.CGPoint(x: 0.5f, y: 0.5f);
        }
    }
}
