/*
 * View that draws a progress ring by passing its stored tint color and progress value to the ring
 * drawing routine each time it is drawn.
 */
using System;
using MelviTra.Components.iOS.PaintCode;
using CoreGraphics;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MelviTra.Components.iOS.Views
{
    public class ProgressRingView : MvxView
    {
        #region Fields

        UIColor ringTintColor;

        double progress;

        #endregion

        #region Properties

        public UIColor RingTintColor { set => ringTintColor = value; }

        /// <summary>
        /// Setting either value only stores it and requests no redraw, so the ring shows the change
        /// the next time the view is drawn.
        /// </summary>
        public double Progress { set => progress = value; }

        #endregion

        #region Constructors

        public ProgressRingView() => BackgroundColor = ringTintColor;

        #endregion

        #region Methods

        public override void Draw(CGRect rect) => ProgressRing.DrawProgressRing(ringTintColor, (nfloat)progress);

        #endregion
	}
}
