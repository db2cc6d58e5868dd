/*
 * Shows a channel's poster in an EPG table row, binding the image view's URL to the item view
 * model's Poster. The image is pinned to the content view's left, top and bottom at a fixed 150 by
 * 85 points. Focus and Unfocus switch the cell's selected background between a translucent
 * theme-colour view and none. Setup gives the cell that same background and then adds and binds
 * the image view.
 */
using MelviTra.Components.Apple;
using MelviTra.Components.Apple.TableView.Cells;
using MelviTra.Contracts.Apple;
using MelviTra.Contracts.Apple.Views;
using MelviTra.Contracts.Core.Components;
using MyTV.Core.ViewModels;
using MyTV.Apple.Views.Home;
using MvvmCross.Binding.BindingContext;
using UIKit;

namespace MyTV.Apple.Views.EPG
{
    public class EPGChannelTableViewCell : BaseMinimumHeightTableViewCell, IHighlightable
    {
        public override void UpdateConstraints()
        {
            base.UpdateConstraints();

            // The image has a fixed size and no right edge constraint, so the cell's width beyond
            // 150 points stays empty.
            ContentView.AddConstraints(
                imageView.AtLeftOf(imageView.Superview),
                imageView.AtTopOf(imageView.Superview),
                imageView.AtBottomOf(imageView.Superview),
                imageView.WithSize(new CoreGraphics.CGSize(150, 85))
            );
        }

        public void Focus()
        {
            // A new 30 percent opaque view is built on each call, so repeated focusing replaces
            // the previous one.
            SelectedBackgroundView = new UIView
            {
                BackgroundColor = Theme.PrimaryForegroundColor,
                Alpha = 0.3f
            };
        }

        public void Unfocus()
        {
            // With no selected background view, a selected cell shows no highlight.
            SelectedBackgroundView = null;
        }

        private void Setup()
        {
            SelectedBackgroundView = new UIView
            {
                BackgroundColor = Theme.PrimaryForegroundColor,
                Alpha = 0.3f
            };
            // SetupViews runs first so the image view is in the content view before SetupBindings
            // binds it.
            SetupViews();
            SetupBindings();
        }
        private void SetupViews()
        {
            ContentView.AddSubview(imageView);
        }
        private void SetupBindings()
        {
            var set = this.CreateBindingSet<EPGChannelTableViewCell, EPGChannelItemViewModel>();

            set.Bind(imageView).For(v => v.ImageUrl).To(vm => vm.Poster);
            set.Apply();
        }
    }
}
