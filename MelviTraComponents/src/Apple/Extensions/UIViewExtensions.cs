/*
 * Renders a view's layer into a UIImage on the main thread and returns it as an already completed
 * task.
 */
using UIKit;
using CoreGraphics;
using System.Threading.Tasks;
using System.Drawing;
using Color = System.Drawing.Color;

namespace MelviTra.Components.Apple.Extensions
{
    public static class UIViewExtensions
    {
        #region Methods

        public static Task<UIImage> CaptureUIImage(this UIView view)
        {
            UIImage image = null;
            // InvokeOnMainThread waits for the block to finish, so image is set before
            // Task.FromResult reads it.
            view.InvokeOnMainThread(() =>
            {
                // The image has the size of the view's bounds, in points.
                var renderer = new UIGraphicsImageRenderer(view.Bounds.Size);
                image = renderer.CreateImage(ctx => { view.Layer.RenderInContext(ctx.CGContext); });
            });
            return Task.FromResult(image);
        }

        #endregion
    }
}
