/*
 * Collection view layout for the EPG grid, which reads the view model's decorators and announces
 * content-size changes through DidUpdateContentSize.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using MelviTra.Extensions.Core;
using CoreGraphics;
using Foundation;
using MyTV.Core.Constants;
using MyTV.Core.Decorators;
using MyTV.Core.Extensions;
using UIKit;

namespace MyTV.Apple.Views.EPG
{
    public partial class EPGGridViewLayout : UICollectionViewLayout
    {
        /// <summary>
        /// Raised with the new content size. The grid controller uses it to size the ruler and to
        /// scroll again.
        /// </summary>
        public event EventHandler<CGSize> DidUpdateContentSize;

        /// <summary>
        /// Read on each access, so it always reflects the view model's current decorator list.
        /// </summary>
        private IList<EPGGridDecorator> itemsSource => ViewModel.EPGDecorators;

        public override void PrepareLayout()
        {
            base.PrepareLayout();
        }
    }
}
