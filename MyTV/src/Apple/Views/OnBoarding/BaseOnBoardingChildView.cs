/*
 * Base for onboarding bubbles: a rounded view holding a blur effect view, a vibrancy view built
 * from the same blur, and a blurred triangle placed on the side named by the target direction. The
 * constructor makes all three from one blur style, and Setup adds them. The first
 * UpdateConstraints pass pins and sizes the triangle, sizes and centres both effect views, then
 * calls the subclass's ConfigureMainView. A flag stops later passes from repeating this.
 */
using UIKit;
using MelviTra.Components.Apple.Shared.Helpers;
using MyTV.Core.Contracts;
using CoreAnimation;
using CoreGraphics;
using MyTV.Core.Enums;
using Foundation;

namespace MyTV.Apple.Views.OnBoarding
{
    public abstract class BaseOnBoardingChildView
        : UIView,
        IOnBoardingChildView
    {
        /// <summary>
        /// Style used by the one-argument constructor.
        /// </summary>
        const UIBlurEffectStyle BlurEffectStyle = UIBlurEffectStyle.Prominent;

        readonly BlurredTriangleView indicator;
        readonly UIVisualEffectView blurEffectView;
        readonly UIVisualEffectView vibrancyEffectView;

        readonly OnBoardingTargetDirection targetDirection;

        /// <summary>
        /// UIKit can call UpdateConstraints many times; this flag keeps the constraints from being
        /// added more than once.
        /// </summary>
        bool constraintsSet;

        /// <summary>
        /// Side of the square triangle in points, also reused in the effect view sizes below.
        /// </summary>
        const int IndicatorHeight = 50;

        public abstract string Identifier { get; }

        protected abstract UIView MainView { get; }

        protected abstract void ConfigureMainView();
        public OnBoardingTargetDirection Direction { get; }

        protected BaseOnBoardingChildView(OnBoardingTargetDirection direction)
            : this(BlurEffectStyle, direction)
        {

        }

        protected BaseOnBoardingChildView(UIBlurEffectStyle blurEffectStyle, OnBoardingTargetDirection direction)
            : base()
        {
            this.targetDirection = direction;
            Direction = direction;

            var blurEffect = UIBlurEffect.FromStyle(blurEffectStyle);
            var vibrancyEffect = UIVibrancyEffect.FromBlurEffect(blurEffect);

            blurEffectView = new UIVisualEffectView(blurEffect);
            vibrancyEffectView = new UIVisualEffectView(vibrancyEffect);
            indicator = new BlurredTriangleView(blurEffectStyle);

            Setup();
        }

        public override void UpdateConstraints()
        {
            base.UpdateConstraints();

            if (constraintsSet == false)
            {
                var indicatorDirection = TriangleViewDirection.Bottom;
                // These defaults apply if targetDirection matches none of the four cases; the same
                // size goes to both effect views.
                CGSize size = new CGSize(-20, IndicatorHeight);

                // Above puts the triangle on top of this view with direction Bottom. Right puts it
                // past the trailing edge with direction Left. Bottom puts it underneath with
                // direction Top. Left puts it before the leading edge with direction Right.
                switch (targetDirection)
                {
                    case OnBoardingTargetDirection.Above:
                        indicatorDirection = TriangleViewDirection.Bottom;
                        indicator.AutoPinEdge(ALEdge.Bottom, ALEdge.Top, this);
                        size = new CGSize(-20, IndicatorHeight);
                        break;
                    case OnBoardingTargetDirection.Right:
                        indicatorDirection = TriangleViewDirection.Left;
                        indicator.AutoPinEdge(ALEdge.Leading, ALEdge.Trailing, this);
                        size = new CGSize(-IndicatorHeight, -20);
                        break;
                    case OnBoardingTargetDirection.Bottom:
                        indicatorDirection = TriangleViewDirection.Top;
                        indicator.AutoPinEdge(ALEdge.Top, ALEdge.Bottom, this);
                        size = new CGSize(-20, IndicatorHeight);
                        break;
                    case OnBoardingTargetDirection.Left:
                        indicatorDirection = TriangleViewDirection.Right;
                        indicator.AutoPinEdge(ALEdge.Trailing, ALEdge.Leading, this);
                        size = new CGSize(-IndicatorHeight, -20);
                        break;
                }

                indicator.TriangleDirection(indicatorDirection);
                indicator.AutoSetDimensions(new CoreGraphics.CGSize(IndicatorHeight, IndicatorHeight));
                // Left and Right triangles are centred on the horizontal axis, and Top and Bottom
                // triangles on the vertical axis.
                indicator.AutoAlignAxis(TriangleViewDirection.Left == indicatorDirection || TriangleViewDirection.Right == indicatorDirection ? ALAxis.Horizontal : ALAxis.Vertical, this);

                blurEffectView.AutoSetDimensions(size);
                blurEffectView.AutoCenterInSuperView();

                vibrancyEffectView.AutoSetDimensions(size);
                vibrancyEffectView.AutoCenterInSuperView();
                // Runs after the backdrop constraints exist, so subclasses can lay out MainView
                // against this view.
                ConfigureMainView();

                constraintsSet = true;
            }
        }

        void Setup()
        {
            Layer.CornerRadius = 10;
            // Left unclipped so the triangle, which sits outside the bounds, still shows; the
            // effect views clip to their own 10-point corners.
            Layer.MasksToBounds = false;
            blurEffectView.Layer.CornerRadius = 10;
            blurEffectView.Layer.MasksToBounds = true;
            vibrancyEffectView.Layer.CornerRadius = 10;
            vibrancyEffectView.Layer.MasksToBounds = true;

            // This add order puts vibrancy above blur and the triangle above both.
            AddSubviews(blurEffectView, vibrancyEffectView, indicator);

            // Copied once at construction, so changing this view's background later does not reach
            // the triangle's fill.
            indicator.BackgroundColor = BackgroundColor;
        }
    }
}
