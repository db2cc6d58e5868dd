/*
 * Vod channel layout with two write-only setters: RowSpacing sets the minimum interitem spacing
 * and LineSpacing sets the minimum line spacing. Preparation defers to the base layout.
 */
using CoreGraphics;
using Foundation;
using MyTV.Core.Constants;
using System;
using UIKit;

namespace MyTV.Apple.Views.Channels
{
    public class VodChannelCollectionVerticalLayout
        : BaseVodChannelCollectionLayout
    {
        public nfloat RowSpacing
        {
            set => MinimumInteritemSpacing = (value);
        }

        public nfloat LineSpacing
        {
            set => MinimumLineSpacing = value;
        }

        public override void PrepareLayout()
        {
            base.PrepareLayout();
        }
    }
}
