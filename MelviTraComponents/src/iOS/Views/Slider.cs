/*
 * Slider whose height can be set directly while keeping its position and width.
 */
using System;
using CoreGraphics;
using UIKit;

namespace MelviTra.Components.iOS.Views
{
    public class Slider : UISlider
    {
        public nfloat Height
        {
            set => Frame = new CGRect(Frame.X, Frame.Y, Frame.Width, value);
        }
    }
}
