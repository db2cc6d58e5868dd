/*
 * Cached image view that draws itself as a circle with a fixed 2-point border, recomputing the
 * corner radius from its width on every layout pass.
 */
using System.Runtime.CompilerServices;
using FFImageLoading.Cross;
using MvvmCross.Plugin.Color.Platforms.Ios;

namespace MelviTra.Components.Apple.Views
{
    public class RoundedCachedImageView : MvxCachedImageView
    {
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RoundedCachedImageView()
        {
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LayoutSubviews()
        {
            // Half the width: a 40-point-wide view gets radius 20, which is a full circle only if
            // its height is also 40.
            this.Layer.CornerRadius = this.Frame.Size.Width / 2;
            this.Layer.BorderWidth = 2;
            this.Layer.BorderColor = System.Drawing.Color.FromArgb(10, 10, 10).ToNativeColor().CGColor;
            this.Layer.MasksToBounds = true;

            base.LayoutSubviews();
        }

        #endregion
    }
}
