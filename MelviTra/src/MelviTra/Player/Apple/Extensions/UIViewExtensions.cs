/*
 * Rounds only the chosen corners of a view by masking its layer with a rounded-rectangle path. The
 * path is built from the bounds at call time, so it has to be applied again after the view changes
 * size.
 */
using System;
using CoreAnimation;
using CoreGraphics;
using UIKit;

namespace MelviTra.Player.Apple.Extensions
{
    public static class UIViewExtensions
    {
        public static void RoundCorners(this UIView view, UIRectCorner corners, nfloat radius)
        {
            var path = UIBezierPath.FromRoundedRect(view.Bounds, corners, new CGSize(radius, radius));
            var mask = new CAShapeLayer();
            mask.Path = path.CGPath;
            view.Layer.Mask = mask;
        }
    }
}
