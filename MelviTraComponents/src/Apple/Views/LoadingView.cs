/*
 * Full-cover loading overlay made of a dark blur, a translucent black filter and a spinning
 * activity indicator. The public constructors create the three subviews and set a fixed tag. The
 * first UpdateConstraints adds them, pins the blur and filter to every edge, centres the indicator
 * and starts its animation, with a flag keeping this to one pass.
 */
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Apple.Extensions;
using CoreGraphics;
using Foundation;
using UIKit;

namespace MelviTra.Components.Apple.Views
{
    public class LoadingView : UIView
    {
        #region Fields

        /// <summary>
        /// Assigned to Tag in Setup, so other code can look up a shown overlay with ViewWithTag.
        /// </summary>
        public const int ViewTag = 876345;

        private UIVisualEffectView visualEffectView;
        private UIView filterView;
        private UIActivityIndicatorView activityIndicatorView;
        /// <summary>
        /// Set after the first constraint pass so that later passes do not add the subviews again.
        /// </summary>
        private bool constaintSetup;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoadingView()
        {
            this.Setup();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoadingView(CGRect frame)
            : base(frame)
        {
            this.Setup();
        }

        /// <summary>
        /// This and the handle constructor do not call Setup, so the subview fields stay null for
        /// instances built through them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected LoadingView(NSObjectFlag t)
            : base(t)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal LoadingView(nint handle)
            : base(handle)
        {
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Setup()
        {
            this.Tag = ViewTag;

            this.visualEffectView = new UIVisualEffectView(
                UIBlurEffect.FromStyle(UIBlurEffectStyle.Dark));

            // Black at 40% alpha darkens the blurred content beneath it.
            this.filterView = new UIView()
            {
                BackgroundColor = UIColor.Black.ColorWithAlpha(0.4f),
            };

            this.activityIndicatorView = new UIActivityIndicatorView(style: UIActivityIndicatorViewStyle.Gray);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UpdateConstraints()
        {
            if (!this.constaintSetup)
            {
                this.visualEffectView.TranslatesAutoresizingMaskIntoConstraints = false;
                this.filterView.TranslatesAutoresizingMaskIntoConstraints = false;
                this.activityIndicatorView.TranslatesAutoresizingMaskIntoConstraints = false;

                // Started before the indicator is added, so it is already spinning when it first
                // appears.
                this.activityIndicatorView.StartAnimating();

                // Added in this order, so the filter draws over the blur and the indicator draws
                // over both.
                this.AddSubview(this.visualEffectView);
                this.AddSubview(this.filterView);
                this.AddSubview(this.activityIndicatorView);
                this.AddConstraints(
                    this.visualEffectView.AnchorAllSidesToSuperView(),
                    this.filterView.AnchorAllSidesToSuperView(),
                    this.activityIndicatorView.AnchorCenterX(),
                    this.activityIndicatorView.AnchorCenterY());

                this.constaintSetup = true;
            }

            base.UpdateConstraints();
        }

        #endregion
    }
}
