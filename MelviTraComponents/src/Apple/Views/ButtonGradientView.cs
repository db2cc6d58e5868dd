/*
 * Button that can paint a gradient behind its content and keeps the gradient layer sized to its
 * bounds on each layout pass. SetGradient builds and inserts the layer, and LayoutSubviews resizes
 * it. The Highlighted override inserts or removes a separate layer.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using UIKit;

namespace MelviTra.Components.Apple.Views
{
    public class ButtonGradientView : UIButton
    {
        #region Fields

        private readonly CALayer highlightedLayer;
        private CAGradientLayer gradientLayer;

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetGradient(
            CGColor[] colors,
            CGPoint? startPoint = null,
            CGPoint? endPoint = null,
            NSNumber[] locations = null)
        {
            // Copies the colours and reverses their order: {A, B} becomes {B, A}. With the default
            // points, B is at the left edge and A at the right.
            colors = colors.Select(color => color.Copy()).Reverse().ToArray();

            // The default start and end points are the left middle and right middle, giving a
            // horizontal gradient. Null locations leave CAGradientLayer to spread the colours
            // evenly.
            this.gradientLayer = new CAGradientLayer
            {
                Colors = colors,
                StartPoint = startPoint ?? new CGPoint(0.0, 0.5),
                EndPoint = endPoint ?? new CGPoint(1.0, 0.5),
                Locations = locations,
                Frame = this.Bounds,
            };

            // Index 0 puts the gradient beneath all existing sublayers of the button.
            this.Layer.InsertSublayer(this.gradientLayer, index: 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            // Null until SetGradient is called; the field holds the layer from the latest call,
            // and that is the layer resized here.
            if (this.gradientLayer != null)
            {
                this.gradientLayer.Frame = this.Bounds;
            }
        }

        #endregion

        #region Properties

        public override bool Highlighted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value)
                {
                    // Index 0 puts the highlighted layer below every existing sublayer, including
                    // the gradient.
                    this.Layer.InsertSublayer(this.highlightedLayer, index: 0);
                }
                else
                {
                    this.highlightedLayer.RemoveFromSuperLayer();
                }
            }
        }

        #endregion
    }
}
