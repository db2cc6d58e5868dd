/*
 * Shrinks the cell to 95% of its size while a touch is down and animates it back to full size when
 * the touch ends or is cancelled, then passes each touch event on to the base cell.
 */
using CoreGraphics;
using Foundation;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MelviTra.Components.Apple.CollectionView.Cells
{
    public class ResizableOnTouchCollectionViewCell : MvxCollectionViewCell
    {
        public override void TouchesBegan(NSSet touches, UIEvent evt)
        {
            Animate(true);
            base.TouchesBegan(touches, evt);
        }

        public override void TouchesEnded(NSSet touches, UIEvent evt)
        {
            Animate(false);
            base.TouchesEnded(touches, evt);
        }

        public override void TouchesCancelled(NSSet touches, UIEvent evt)
        {
            Animate(false);
            base.TouchesCancelled(touches, evt);
        }

        void Animate(bool isHighlighted, UICompletionHandler completion = null)
        {
            UIView.BeginAnimations(null);
            // Starting from the current state lets a quick release reverse smoothly from the
            // partly scaled size instead of jumping.
            UIView.SetAnimationBeginsFromCurrentState(true);
            UIView.SetAnimationDuration(0.33f);
            Transform = isHighlighted ? CGAffineTransform.MakeScale(0.95f, 0.95f) : CGAffineTransform.MakeIdentity();
            UIView.CommitAnimations();
        }
    }
}
