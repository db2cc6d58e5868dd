/*
 * Vod channel collection layout whose layout preparation defers entirely to
 * BaseVodChannelCollectionLayout.
 */
using CoreGraphics;
using Foundation;
using MyTV.Core.Constants;
using UIKit;

namespace MyTV.Apple.Views.Channels
{
    public class VodChannelCollectionHorizontalLayout
        : BaseVodChannelCollectionLayout
    {
        public override void PrepareLayout()
        {
            base.PrepareLayout();
        }
    }
}
