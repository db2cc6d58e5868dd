#pragma warning disable 1591

namespace MyTV.PaintCode {
	[global::Foundation.Register ("PlaylistBackground")]
	public class PlaylistBackground : global::Foundation.NSObject {
		static PlaylistBackground ()
		{
		}

		public PlaylistBackground ()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void DrawBackgroundView ()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void DrawBackgroundView (global::CoreGraphics.CGRect targetFrame, PlaylistBackground.ResizingBehavior resizing)
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void DrawPlayIcon (global::UIKit.UIColor borderColor, global::System.nfloat borderWidth)
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void DrawPlayIcon (global::CoreGraphics.CGRect targetFrame, PlaylistBackground.ResizingBehavior resizing, global::UIKit.UIColor borderColor, global::System.nfloat borderWidth)
		{
		}

		public enum ResizingBehavior : int
		{

			AspectFit = 0,

			AspectFill = 1,

			Stretch = 2,

			Center = 3
		}
	}
}

#pragma warning restore 1591
