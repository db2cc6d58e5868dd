/*
 * View that adds a new CAShapeLayer to its own layer at construction and exposes it to callers.
 */
using CoreGraphics;
using UIKit;
using CoreAnimation;

namespace MyTV.Apple.Views.OnBoarding
{
    public class ShapeLayerView : UIView
    {
        public CAShapeLayer ShapeLayer { get; }
        public ShapeLayerView(CGRect frame) : base(frame)
        {
            ShapeLayer = new CAShapeLayer();
            Layer.AddSublayer(ShapeLayer);
        }
    }
}
