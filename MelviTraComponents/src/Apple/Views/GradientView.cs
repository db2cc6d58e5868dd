/*
 * View that stacks one or more gradient layers behind its content and resizes every one of them to
 * its bounds on each layout pass. Each SetGradient call, including the one from the colours
 * constructor, adds a layer to the list rather than replacing the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using UIKit;

namespace MelviTra.Components.Apple.Views
{
    public class GradientView : UIView
    {
        /// <summary>
        /// Holds every layer added by SetGradient, so that LayoutSubviews can resize all of them.
        /// </summary>
        private readonly List<CAGradientLayer> gradientLayers = new List<CAGradientLayer>();

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GradientView()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GradientView(
            CGColor[] colors,
            CGPoint? startPoint = null,
            CGPoint? endPoint = null,
            NSNumber[] locations = null)
        {
            // Bounds can still be empty at construction; the layer's frame is brought in line on
            // the next layout pass.
            this.SetGradient(colors, startPoint, endPoint, locations);
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetGradient(
            CGColor[] colors,
            CGPoint? startPoint = null,
            CGPoint? endPoint = null,
            NSNumber[] locations = null)
        {
            // Copies and reverses the colours, so {A, B} becomes {B, A}. With the default points,
            // B sits at the left edge.
            colors = colors.Select(color => color.Copy()).Reverse().ToArray();

            // The frame is copied from Bounds now and kept in step with it on each layout pass.
            var gradientLayer = new CAGradientLayer
            {
                Colors = colors,
                StartPoint = startPoint ?? new CGPoint(0.0, 0.5),
                EndPoint = endPoint ?? new CGPoint(1.0, 0.5),
                Locations = locations,
                Frame = this.Bounds,
            };

            // Index 0 puts each new layer below those added earlier, so the gradient set first
            // stays on top.
            this.Layer.InsertSublayer(gradientLayer, index: 0);
            this.gradientLayers.Add(gradientLayer);
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            foreach (var gradientLayer in this.gradientLayers)
            {
                gradientLayer.Frame = this.Bounds;
            }
        }

        #endregion
    }
}
