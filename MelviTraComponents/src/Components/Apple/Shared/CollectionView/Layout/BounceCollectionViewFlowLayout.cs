/*
 * Flow layout that attaches a spring from a UIDynamicAnimator to each visible item. On every
 * PrepareLayout it reads the index paths the base layout places in the visible rect. It removes
 * behaviors whose item is no longer among them and adds a zero-length spring, anchored at the
 * item's centre, for each index path that has none yet.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Components.Apple.Shared.EqualityComparers;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Components.Apple.Shared.CollectionView.Layout
{
    public class BounceCollectionViewFlowLayout : UICollectionViewFlowLayout
    {
        private readonly UIDynamicAnimator animator;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BounceCollectionViewFlowLayout()
        {
            // The animator is bound to this layout, so its behaviors act on the layout attributes
            // this layout manages.
            this.animator = new UIDynamicAnimator(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BounceCollectionViewFlowLayout(BounceStyle bounceStyle)
            : this()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrepareLayout()
        {
            base.PrepareLayout();

            // The visible rect is the scroll offset plus the view's size, so only on-screen
            // elements get springs.
            var visibleRect = new CGRect(
                this.CollectionView.ContentOffset,
                this.CollectionView.Bounds.Size);
            var visibleRange = base.LayoutAttributesForElementsInRect(visibleRect)
                .Select(it => it.IndexPath)
                .ToList();
            // Used for both membership checks below. Behaviors that are not attachment behaviors
            // yield a null index path, fail the first check and are removed.
            var comparer = new NSIndexPathEqualityComparer();

            (from behavior in this.animator.Behaviors
                where !visibleRange.Contains(((behavior as UIAttachmentBehavior)?.Items.FirstOrDefault() as UICollectionViewLayoutAttributes)?.IndexPath, comparer)
                select behavior)
                .ToList()
                .ForEach(it => this.animator.RemoveBehavior(it));

            var attachedRange = this.animator.Behaviors
                .Select(behavior => ((behavior as UIAttachmentBehavior)?.Items.FirstOrDefault() as UICollectionViewLayoutAttributes)?.IndexPath)
                .ToList();

            // Example: if items 2 to 7 had springs and items 0 to 5 are now visible, the springs
            // for 6 and 7 were removed above, and items 0 and 1 are the new ones here.
            var newlyVisible = visibleRange
                .Where(it => !attachedRange.Contains(it, comparer))
                .ToList();

            newlyVisible.ForEach(indexPathItem =>
            {
                var layoutAttribute = this.LayoutAttributesForItem(indexPathItem);
                // The spring is anchored at the item's center point.
                var spring = new UIAttachmentBehavior(layoutAttribute, layoutAttribute.Center);
                // Zero length with the anchor at the centre pulls the item to its laid-out
                // position; damping 0.8 and a 1000 Hz frequency make the spring stiff.
                spring.Length = 0;
                spring.Damping = 0.8f;
                spring.FrequencyHz = 1000;
                this.animator.AddBehavior(spring);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Update(UIAttachmentBehavior behavior, IUIDynamicItem item, UICollectionView view, CGRect bounds)
        {
        }

        public enum BounceStyle
        {
            Subtle,

            Regular,

            Prominent,
        }
    }
}
