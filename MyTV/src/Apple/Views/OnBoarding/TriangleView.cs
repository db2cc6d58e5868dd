/*
 * Draws a shape through a CAShapeLayer filled with the view's background colour. Each layout
 * detaches the layer, sets its path from GetPath for the new bounds and re-adds it through the
 * overridable AddToLayer, so subclasses decide where the shape goes.
 */
using System;
using CoreGraphics;
using MelviTra.Components.Apple.Helpers;
using UIKit;
using Foundation;
using CoreAnimation;
using MyTV.Core.Enums;

namespace MyTV.Apple.Views.OnBoarding
{
    public partial class TriangleView
        : UIView
    {
        protected CAShapeLayer ShapeLayer;

        private UIColor backgroundColor;
        /// <summary>
        /// Stored and used only as the shape's fill, never passed to the base view; null clears the
        /// fill.
        /// </summary>
        public override UIColor BackgroundColor
        {
            get => backgroundColor; set
            {
                backgroundColor = value;

                ShapeLayer.FillColor = value?.CGColor;
            }
        }

        public TriangleView()
            : base()
        {
            Setup();
        }

        public TriangleView(NSCoder coder)
    : base(coder)
        {
            Setup();
        }

        protected TriangleView(NSObjectFlag t)
            : base(t)
        {
            Setup();
        }

        protected internal TriangleView(IntPtr handle) :
            base(handle)
        {
            Setup();
        }

        public TriangleView(CGRect frame)
            : base(frame)
        {
            Setup();
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            // Detaching first stops repeated layouts from stacking the same layer.
            ShapeLayer.RemoveFromSuperLayer();
            ShapeLayer.Path = GetPath();
            AddToLayer();
        }

        protected virtual void AddToLayer()
        {
            Layer.AddSublayer(ShapeLayer);
        }

        void Setup()
        {
            ShapeLayer = new CAShapeLayer();
        }
    }
}
