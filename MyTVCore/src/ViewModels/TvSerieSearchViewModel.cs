/*
 * Runs the TV-serie search screen: the base search view model, set to the TvSerie channel type and
 * the TvSerieSearch inner view, handles the queries, the commands and the messenger. This class
 * only adds a command that opens the episodes of a serie picked from the results.
 */
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MyTV.DataModel.Contracts;
using Humanizer;
using MoreLinq;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using PropertyChanged;

namespace MyTV.Core.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class TvSerieSearchViewModel : BaseSearchViewModel<TvSerieChannelDecorator>
    {
        /// <summary>
        /// All four arguments pass straight to the base class, whose channel type and inner view
        /// type fix what it searches and which view it serves.
        /// </summary>
        public TvSerieSearchViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand, IMvxMessenger messenger)
            : base(ChannelType.TvSerie, InnerViewType.TvSerieSearch, channelQuery, channelCommand, messenger)
        {
            MoreCommand = new MvxCommand<TvSerieChannelDecorator>(DoMoreCommand);
        }

        /// <summary>
        /// Opens the episodes of a found serie.
        /// </summary>
        public IMvxCommand<TvSerieChannelDecorator> MoreCommand { get; }

        #region Private methods

        private void DoMoreCommand(TvSerieChannelDecorator decorator)
        {
            // The found decorator is handed on as it is, as the episodes view model's navigation
            // parameter.
            NavigationService.Navigate<TvSerieChannelEpisodesViewModel, TvSerieChannelDecorator>(decorator);
        }

        #endregion
    }
}
