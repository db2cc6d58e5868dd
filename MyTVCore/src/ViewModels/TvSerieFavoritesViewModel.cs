/*
 * Series favourites list whose only addition to BaseFavoritesViewModel is navigation: the command
 * set in the constructor hands the chosen series decorator to TvSerieChannelEpisodesViewModel,
 * which opens that series' episodes.
 */
using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MvvmCross.Commands;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Series channel favourites. All loading and display behaviour is inherited from
    /// BaseFavoritesViewModel.
    /// </summary>
    public class TvSerieFavoritesViewModel : BaseFavoritesViewModel<TvSerieChannelDecorator>
    {
        public TvSerieFavoritesViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand)
            : base(ChannelType.TvSerie, channelQuery, channelCommand)
        {
            // NextWindowCommand is not declared in this class, so it is the inherited property;
            // only its action is set here.
            NextWindowCommand = new MvxCommand<TvSerieChannelDecorator>(DoMoreCommand);
        }

        #region Private methods

        /// <summary>
        /// The decorator is passed on unchanged as the navigation parameter.
        /// </summary>
        private void DoMoreCommand(TvSerieChannelDecorator decorator)
        {
            NavigationService.Navigate<TvSerieChannelEpisodesViewModel, TvSerieChannelDecorator>(decorator);
        }

        #endregion
    }
}
