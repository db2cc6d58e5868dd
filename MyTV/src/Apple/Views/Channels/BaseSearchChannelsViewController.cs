/*
 * Base search screen for channel lists, tied to a channel view model and its decorator type
 * through generic constraints. Tapping the search button hands the search bar text to the view
 * model's EPG search command. The cancel button has its own override.
 */
namespace MyTV.Apple.Views.Channels
{
    using MelviTra.Components.Apple.Support.CollectionView.Loading;
    using MelviTra.Components.Apple.Views;

    using CoreGraphics;

    using Foundation;

    using MvvmCross.Commands;

    using MyTV.Core.Decorators;
    using MyTV.Core.ViewModels;

    using UIKit;

    /// <summary>
    /// TModel must be a channels view model over the same TDecorator, so ViewModel.SearchEpgCommand
    /// is always available here.
    /// </summary>
    public abstract class BaseSearchChannelsViewController<TModel, TDecorator> : BaseSearchBarViewController<TModel>
        where TModel : BaseChannelsViewModel<TDecorator> where TDecorator : BaseChannelDecorator
    {
        #region Methods

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// The raw searchBar.Text is passed as the command argument, so an empty or null text
        /// reaches the command unchanged.
        /// </summary>
        protected override async void SearchButtonClicked(UISearchBar searchBar)
        {
            await this.ViewModel.SearchEpgCommand.ExecuteAsync(searchBar.Text);
        }

        protected override async void SearchCancelButtonClicked(UISearchBar searchBar)
        {
        }

        #endregion
    }
}
