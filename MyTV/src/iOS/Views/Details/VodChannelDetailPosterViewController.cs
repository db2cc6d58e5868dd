/*
 * Shows a VOD channel poster modally in a zoomable scroll view with a close button that runs the
 * view model's CloseCommand. LoadView creates the scroll view as the root view, with this
 * controller as its delegate, and creates the button. ViewDidLoad then adds the image view and the
 * button, constrains them and binds the image URL to PosterURL. The exported zoom callbacks tell
 * UIKit to zoom the image view and keep its top edge from moving below the top once zoomed in.
 * LoadView must run before ViewDidLoad, because the fields it creates are used there.
 */
using System;
using Foundation;
using MelviTra.Components.Apple.Helpers;
using CoreGraphics;
using EventKit;
using EventKitUI;
using UIKit;
using FFImageLoading.Cross;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Localization;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MyTV.Core;
using MyTV.Core.ViewModels;
using Humanizer;
using MelviTra.Contracts.Apple.Views;
using MvvmCross.ViewModels;
using MelviTra.Components.Core.Models;
using MyTV.Apple.Views.Home;

namespace MyTV.iOS.Views.Details
{
    [MvxModalPresentation(ViewModelType = typeof(VodChannelDetailPosterViewModel), WrapInNavigationController = false)]
    public class VodChannelDetailPosterViewController : MvxViewController<VodChannelDetailPosterViewModel>, IUIScrollViewDelegate
    {
        private MvxCachedImageView imageView;
        private UIScrollView scrollView;
        private UIButton closeButton;

        public override void LoadView()
        {
            // View and scrollView are one object, so subviews later added to View are placed
            // inside the scroll view.
            View = scrollView = new UIScrollView(CGRect.Empty)
            {
                BackgroundColor = Color.DarkColor.ToNativeColor(),
                MinimumZoomScale = 1.0f,
                MaximumZoomScale = 2.0f,
                ShowsHorizontalScrollIndicator = false,
                ShowsVerticalScrollIndicator = false,
                AlwaysBounceVertical = false,
                Delegate = this
            };

            closeButton = new UIButton(UIButtonType.System)
            {
                TintColor = Color.PrimaryForegroundColor.ToNativeColor(),
            };

            // The Close image is tinted with the primary foreground colour, the same colour set as
            // the button's TintColor.
            closeButton.SetImage(UIImage.FromBundle("Close").ImageColor(Color.PrimaryForegroundColor.ToNativeColor()), UIControlState.Normal);
            closeButton.Tap((s, e) =>
            {
                ViewModel.CloseCommand.Execute();
            });
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // The image view is created here rather than in LoadView, so the zoom callback returns
            // null until ViewDidLoad has run.
            scrollView.AddSubview(imageView = new MvxCachedImageView()
            {
                ContentMode = FFImageLoading.Work.ImageViewHelper.ConvertScaleType(Theme.DefaultImageScaleType),
                BackgroundColor = UIColor.Clear
            });

            View.AddSubview(closeButton);

            // Both views are placed with Auto Layout, so their autoresizing masks must not be
            // turned into extra, conflicting constraints.
            imageView.TranslatesAutoresizingMaskIntoConstraints = false;
            closeButton.TranslatesAutoresizingMaskIntoConstraints = false;

            // Constraints are set after both AddSubview calls, since views must share a hierarchy
            // before they can be constrained to each other.
            SetupConstraints();
            SetupBindings();
        }

        private void SetupConstraints()
        {
            // The close button sits at the leading and top safe margin at its intrinsic size,
            // which comes from the Close image.
            View.WithLeadingTopSafeMargin(closeButton)
                .WithHeightMatchTo(closeButton, closeButton.IntrinsicContentSize.Height)
                .WithWidthMatchTo(closeButton, closeButton.IntrinsicContentSize.Width);

            // Matching the scroll view's width and height makes the image fill the visible area at
            // zoom 1, with content no larger than the bounds.
            scrollView.AddConstraints(
                imageView.AtLeftOf(scrollView, 0),
                imageView.AtTopOf(scrollView, 0),
                imageView.WithSameWidth(scrollView),
                imageView.WithSameHeight(scrollView)
            );
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<VodChannelDetailPosterViewController, VodChannelDetailPosterViewModel>();

            set.Bind(imageView).For(v => v.ImageUrl).To(vm => vm.PosterURL);

            set.Apply();
        }

        /// <summary>
        /// The Export attribute maps this method to the Objective-C delegate selector, since the
        /// class only adopts the IUIScrollViewDelegate protocol.
        /// </summary>
        [Export("viewForZoomingInScrollView:")]
        public UIView ViewForZoomingInScrollView(UIScrollView sv)
        {
            return imageView;
        }

        [Export("scrollViewDidZoom:")]
        public void DidZoom(UIScrollView sv)
        {
            ScrollViewDidZoom(sv, EventArgs.Empty);
        }

        private void ScrollViewDidZoom(object sender, EventArgs e)
        {
            // Nothing is adjusted at scale 1 or below; for example, at ZoomScale 1.5 with
            // ContentOffset (40, -20), the offset becomes (40, 0).
            if (!(scrollView.ZoomScale > 1))
                return;

            if (scrollView.ContentOffset.Y < 0)
                scrollView.ContentOffset = new CGPoint(scrollView.ContentOffset.X, 0);
        }

    }
}
