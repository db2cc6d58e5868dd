/*
 * An MvvmCross collection view source that holds three settable commands and a focus-scaling flag
 * for binding. Its dragging and focus overrides pass each event straight to the base source, so
 * scrolling and focus behave as in MvxCollectionViewSource.
 */
using UIKit;
using MvvmCross.Platforms.Ios.Binding.Views;
using MvvmCross.Commands;

namespace MelviTra.Components.Apple.CollectionView.Sources
{
    public class ActionableEntityCollectionViewSource : MvxCollectionViewSource
    {
        public IMvxCommand DraggingStartedCommand { get; set; }

        public IMvxCommand DraggingEndedCommand { get; set; }

        public IMvxCommand MoreCommand { get; set; }

        public bool ShouldScaleOnFocus { get; set; }
        
        /// <summary>
        /// Each override only forwards to the base, so a subclass can override again and still call
        /// base to keep the default handling.
        /// </summary>
        public override void DraggingStarted(UIScrollView scrollView) =>
            base.DraggingStarted(scrollView);

        public override void DraggingEnded(UIScrollView scrollView, bool willDecelerate) =>
            base.DraggingEnded(scrollView, willDecelerate);

        public override void DidUpdateFocus(UICollectionView collectionView, UICollectionViewFocusUpdateContext context, UIFocusAnimationCoordinator coordinator) =>
            base.DidUpdateFocus(collectionView, context, coordinator);
    }
}
