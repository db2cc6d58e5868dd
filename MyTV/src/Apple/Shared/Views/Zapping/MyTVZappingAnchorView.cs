/*
 * Draws a dark, slightly transparent blur panel with a vibrancy layer over the right-hand quarter
 * of its bounds, with no other content. Each of the four constructors runs Setup and then
 * SetupConstraints, because the constraints refer to the effect views that Setup creates and adds.
 */
using System;
using CoreGraphics;
using Foundation;
using MyTV.Core.Constants;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MyTV.Apple.Shared.Views.Zapping
{
    public class MyTVZappingAnchorView : MvxView
    {
        /// <summary>
        /// One dark blur effect is shared by the blur view and, through
        /// UIVibrancyEffect.FromBlurEffect, by the vibrancy view, so the vibrancy matches the blur
        /// beneath it.
        /// </summary>
        private readonly UIBlurEffect blurVisualEffect = UIBlurEffect.FromStyle(UIBlurEffectStyle.Dark);
        private UIVisualEffectView blurView;
        private UIVisualEffectView vibrancyView;
        /// <summary>
        /// The tag value comes from the shared PlayerViewTag constant.
        /// </summary>
        public static nint ViewTag = MyTVViewTags.PlayerViewTag;

        public MyTVZappingAnchorView()
        {
            Setup();
            SetupConstraints();
        }

        public MyTVZappingAnchorView(NSCoder coder)
            : base(coder)
        {
            Setup();
            SetupConstraints();
        }

        public MyTVZappingAnchorView(CGRect frame)
            : base(frame)
        {
            Setup();
            SetupConstraints();
        }

        public MyTVZappingAnchorView(IntPtr handle)
            : base(handle)
        {
            Setup();
            SetupConstraints();
        }

        private void Setup()
        {
            blurView = new UIVisualEffectView(blurVisualEffect)
            {
                Alpha = 0.9f,
                TranslatesAutoresizingMaskIntoConstraints = false
            };

            vibrancyView = new UIVisualEffectView(UIVibrancyEffect.FromBlurEffect(blurVisualEffect))
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
            };

            // The vibrancy view sits inside the blur's ContentView, and only the blur view is
            // added to this view.
            blurView.ContentView.AddSubview(vibrancyView);

            Add(blurView);
        }

        private void SetupConstraints()
        {
            blurView.TopAnchor.ConstraintEqualTo(TopAnchor).Active = true;
            blurView.RightAnchor.ConstraintEqualTo(RightAnchor).Active = true;
            blurView.BottomAnchor.ConstraintEqualTo(BottomAnchor).Active = true;

            // The blur is pinned to the top, right and bottom edges and is a quarter of this
            // view's width, so a 1024-point-wide view gets a 256-point panel at its right.
            blurView.WidthAnchor.ConstraintEqualTo(WidthAnchor, 0.25f).Active = true;

            vibrancyView.TopAnchor.ConstraintEqualTo(blurView.TopAnchor).Active = true;
            vibrancyView.RightAnchor.ConstraintEqualTo(blurView.RightAnchor).Active = true;
            vibrancyView.BottomAnchor.ConstraintEqualTo(blurView.BottomAnchor).Active = true;
            vibrancyView.LeftAnchor.ConstraintEqualTo(blurView.LeftAnchor).Active = true;
        }
    }
}
