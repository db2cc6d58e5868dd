/*
 * Runs the TV-serie recents screen: the base recents view model, set to ChannelType.TvSerie,
 * handles the recent and channel queries and commands. This class only adds a command that opens a
 * chosen serie's episodes.
 */
using MvvmCross.Commands;
using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MoreLinq;

namespace MyTV.Core.ViewModels
{
    public class TvSerieRecentsViewModel : BaseRecentsViewModel<TvSerieChannelDecorator>
    {
        public TvSerieRecentsViewModel(IRecentQuery recentQuery, IRecentCommand recentCommand, IChannelQuery channelQuery)
            : base(ChannelType.TvSerie, recentQuery, recentCommand, channelQuery)
        {
            MoreCommand = new MvxCommand<TvSerieChannelDecorator>(DoMoreCommand);
        }

        /// <summary>
        /// Opens the episodes of a recent's serie.
        /// </summary>
        public IMvxCommand<TvSerieChannelDecorator> MoreCommand { get; }

        #region Private methods

        private void DoMoreCommand(TvSerieChannelDecorator decorator)
        {
            // The tapped decorator itself is the navigation parameter, so the episodes screen gets
            // that same instance.
            NavigationService.Navigate<TvSerieChannelEpisodesViewModel, TvSerieChannelDecorator>(decorator);
        }

        #endregion
    }
}
