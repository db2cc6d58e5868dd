/*
 * Hosts a fullscreen player. The controller creates its root view from the generic player view
 * type, pins that view to its superview's left, top, width and height once loading finishes, and
 * passes size transitions such as rotation on to the player view. Subclasses choose the concrete
 * view and a view model derived from FullscreenPlayerViewModel.
 */
using CoreGraphics;
using UIKit;
using Cirrious.FluentLayouts.Touch;

using MvvmCross.Platforms.Ios.Views;

using MelviTra.Contracts.Apple;
using MelviTra.Contracts.Core.Player;
using MelviTra.ServiceModel.Core.Media.Types;
using MelviTra.Player.Apple.Views;
using MelviTra.Player.Core.ViewModels;

namespace MelviTra.Player.Apple.ViewControllers
{
    public abstract class FullscreenPlayerViewController<TPlayerView, TPlayerModel> : MvxViewController<TPlayerModel>, IPlayerViewController where TPlayerView : FullscreenPlayerView, IPlayerView, new() where TPlayerModel : FullscreenPlayerViewModel
    {
        // MARK: - Public properties

        public TPlayerView PlayerView { get; private set; }

        // MARK: - Constructor

        protected FullscreenPlayerViewController()
        {
        }

        // MARK: - Overrides

        public override void LoadView()
        {
            // LoadView replaces UIKit's default root view. The new() constraint on TPlayerView is
            // what lets the controller construct it here, and PlayerView keeps a typed handle to
            // the same object that View holds.
            PlayerView = new TPlayerView();
            View = PlayerView;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            SetupConstraints();
        }

        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);

            // The base call runs first, so UIKit's own transition handling is in place before the
            // player view adjusts to the new size.
            PlayerView.ViewWillTransitionToSize(toSize, coordinator);
        }

        // MARK: - Private methods

        private void SetupConstraints()
        {
            View.AtLeftTo(View.Superview);
            View.AtTopTo(View.Superview);

            View.Width().EqualTo().WidthOf(View.Superview);
            View.Height().EqualTo().HeightOf(View.Superview);
        }
    }
}
