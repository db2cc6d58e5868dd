using System;
using Foundation;
using CoreGraphics;
using UIKit;

namespace MelviTra.Components.iOS.PaintCode
{
	[Register("ProgressRing")]
    public class ProgressRing : NSObject
    {
        #region Enums

        public enum ResizingBehavior
        {
            AspectFit, //!< The content is proportionally resized to fit into the target rectangle.
            AspectFill, //!< The content is proportionally resized to completely fill the target rectangle.
            Stretch, //!< The content is stretched to match the entire target rectangle.
            Center, //!< The content is centered in the target rectangle, but it is NOT resized.
        }

        #endregion

        #region Methods

        #region Customizable methods

		/// <summary>
		/// Convenience overload: it draws into an 80x80 target at the origin, with aspect-fit
		/// resizing.
		/// </summary>
		public static void DrawProgressRing(UIColor tintColor, nfloat moveDash) => DrawProgressRing(new CGRect(0, 0, 80, 80), ResizingBehavior.AspectFit, tintColor, moveDash);

        public static void DrawProgressRing(CGRect targetFrame, ResizingBehavior resizing, UIColor tintColor, nfloat moveDash)
        {
			// 80x80 is the design size of the drawing. It is fitted into targetFrame according to
			// the chosen resizing behavior.
			var resizedFrame = ResizingBehaviorExtension.Apply(resizing, new CGRect(0.0f, 0.0f, 80.0f, 80.0f), targetFrame);
        }

        #endregion

        #endregion

    }
}
