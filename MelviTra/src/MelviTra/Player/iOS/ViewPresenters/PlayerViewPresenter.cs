/*
 * A player presenter built on MvvmCross's iOS view presenter, from which it takes all presentation
 * behaviour.
 */
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Presenters;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.Presenters.Attributes;
using MvvmCross.Presenters.Hints;
using MelviTra.Player.Apple.Views;

namespace MelviTra.Player.iOS.ViewPresenters
{
    public class PlayerViewPresenter : MvxIosViewPresenter
    {
        // MARK: - Private methods

        private void ShowPlayer(MiniPlayerView miniPlayerView)
        {
        }
    }
}
