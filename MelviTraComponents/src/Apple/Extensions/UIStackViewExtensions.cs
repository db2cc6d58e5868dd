/*
 * Gives a stack view a colored background by inserting a plain view behind its arranged content.
 */
using UIKit;
using CoreGraphics;

namespace MelviTra.Components.Apple.Extensions
{
    public static class UIStackViewExtensions
    {
        #region Methods

        /// <summary>
        /// Adds the background.
        /// </summary>
        /// <param name="view">View.</param>
        /// <param name="color">Color.</param>
        public static void AddBackground(this UIStackView view, UIColor color)
        {
            var subView = new UIView(new CGRect(view.Bounds.GetMinX(), view.Bounds.GetMinY(),
                view.Bounds.GetMaxX(), view.Bounds.GetMaxY()))
            {
                // Flexible width and height keep the background sized to the stack view when its
                // bounds change later.
                BackgroundColor = color,
                AutoresizingMask = UIViewAutoresizing.FlexibleWidth | UIViewAutoresizing.FlexibleHeight
            };

            // Index 0 places it below every existing subview, so it does not cover the arranged
            // views.
            view.InsertSubview(subView, 0);
        }

        #endregion
    }
}
