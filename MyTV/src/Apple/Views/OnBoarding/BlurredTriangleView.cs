/*
 * Triangle view whose shape masks a blur effect view instead of being filled. Every constructor
 * runs Setup, which inserts a full-size blur view at the back with a shape-layer mask. On each
 * layout, the base class refreshes ShapeLayer's path and calls AddToLayer. This class overrides
 * AddToLayer to swap in a fresh blur view with the same effect, sized to the current bounds and
 * masked by ShapeLayer.
 */
using CoreAnimation;
using CoreGraphics;
using Foundation;
using UIKit;
using MelviTra.Components.Apple.Shared.Helpers;

namespace MyTV.Apple.Views.OnBoarding
{
    public class BlurredTriangleView
        : TriangleView
    {
        UIVisualEffectView visualEffectView;

        bool constraintsSetup;

        public BlurredTriangleView() : base()
        {
            Setup();
        }

        public BlurredTriangleView(NSCoder coder)
            : base(coder)
        {
            Setup();
        }

        protected BlurredTriangleView(NSObjectFlag t)
            : base(t)
        {
            Setup();
        }

        public BlurredTriangleView(CGRect frame)
            : base(frame)
        {
            Setup();
        }

        /// <summary>
        /// The only constructor that picks the blur style; the others use Prominent.
        /// </summary>
        public BlurredTriangleView(UIBlurEffectStyle blurEffectStyle)
            : base()
        {
            Setup(blurEffectStyle);
        }

        public override void UpdateConstraints()
        {
            base.UpdateConstraints();

            if (constraintsSetup == false)
            {
                // Pins whichever blur view is current at the first constraints pass.
                visualEffectView.AutoPinEdgesToSuperviewEdges();
                constraintsSetup = true;
            }
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
        }

        protected override void AddToLayer()
        {
            // Reusing the old effect keeps the chosen blur style across rebuilds.
            var blurEffect = visualEffectView.Effect;
            visualEffectView.RemoveFromSuperview();
            visualEffectView = new UIVisualEffectView(blurEffect)
            {
                Frame = Bounds
            };
            InsertSubview(visualEffectView, 0);

            var mask = new UIView(visualEffectView.Bounds)
            {
                TranslatesAutoresizingMaskIntoConstraints = false
            };
            // The base LayoutSubviews has just detached ShapeLayer and given it the new path, so
            // it can move into this mask.
            mask.Layer.AddSublayer(ShapeLayer);
            visualEffectView.MaskView = mask;
        }

        void Setup(UIBlurEffectStyle blurEffectStyle = UIBlurEffectStyle.Prominent)
        {
            var blurEffect = UIBlurEffect.FromStyle(blurEffectStyle);
            visualEffectView = new UIVisualEffectView(blurEffect)
            {
                Frame = Bounds
            };
            InsertSubview(visualEffectView, 0);

            // This first mask's shape layer is separate from ShapeLayer; it goes away when the
            // first layout replaces the blur view.
            var mask = new UIView(visualEffectView.Bounds);

            var shapeLayer = new CAShapeLayer
            {
                Path = GetPath()
            };

            mask.Layer.AddSublayer(shapeLayer);

            visualEffectView.MaskView = mask;
        }
    }
}
