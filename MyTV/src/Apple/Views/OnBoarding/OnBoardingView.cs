/*
 * Clear overlay that hosts onboarding child views, placing each one either relative to a target
 * view or at a fixed rectangle in its own coordinates.
 */
using MelviTra.Components.Apple.Shared.Helpers;
using MyTV.Core.Contracts;
using System.Drawing;
using UIKit;

namespace MyTV.Apple.Views.OnBoarding
{
    public class OnBoardingView
        : UIView,
        IOnBoardingView<UIView>
    {
        public OnBoardingView()
        {
            Setup();
        }

        public void Add(IOnBoardingChildView childView, UIView targetView, System.Drawing.Size size)
        {
            // childView must be a UIView, or each as-cast gives null.
            AddSubviews(childView as UIView);

            (childView as UIView).Position(targetView).BelowAt(width: size.Width, height: size.Height);

            // Called directly so the child builds its constraints now rather than at the next
            // layout pass.
            childView.UpdateConstraints();
            (childView as UIView).SetNeedsDisplay();
        }

        /// <summary>
        /// The rect gives both size and offset from this view's top and left: (20, 40, 200, 80)
        /// places a 200 by 80 child 20 points from the left and 40 from the top.
        /// </summary>
        public void Add(IOnBoardingChildView childView, Rectangle rect)
        {
            AddSubviews(childView as UIView);

            (childView as UIView).AutoSetDimensions(rect.Size);
            (childView as UIView).AutoPinEdge(toEdge: ALEdge.Top, toView: this, offset: rect.Y);
            (childView as UIView).AutoPinEdge(toEdge: ALEdge.Left, toView: this, offset: rect.X);

            childView.UpdateConstraints();
            (childView as UIView).SetNeedsDisplay();
        }

        public void Show()
        {
            SetNeedsDisplay();
        }

        public void RemoveAll()
        {
            foreach (var view in Subviews)
            {
                view.RemoveFromSuperview();
            }
        }

        void Setup()
        {
            BackgroundColor = UIColor.Clear;
        }
    }
}
