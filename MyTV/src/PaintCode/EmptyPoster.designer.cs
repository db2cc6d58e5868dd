#pragma warning disable 1591

namespace MyTV.PaintCode {
	[global::Foundation.Register ("EmptyPoster")]
	public class EmptyPoster : global::Foundation.NSObject {
		static EmptyPoster ()
		{
		}

		public EmptyPoster ()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void DrawEmptyPoster (string posterTitle)
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void DrawEmptyPoster (global::CoreGraphics.CGRect targetFrame, EmptyPoster.ResizingBehavior resizing, string posterTitle)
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
