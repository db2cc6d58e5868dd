/*
 * Specializes the base recents view model for VOD titles: the constructor hands the Vod channel
 * type and the recent and channel services to the base, and wires MoreCommand to DoMoreCommand,
 * which opens the detail screen with the chosen decorator as its Prepare parameter.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
    public class VodRecentsViewModel : BaseRecentsViewModel<VodChannelDecorator>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VodRecentsViewModel(IRecentQuery recentQuery, IRecentCommand recentCommand, IChannelQuery channelQuery)
            : base(ChannelType.Vod, recentQuery, recentCommand, channelQuery)
        {
            MoreCommand = new MvxCommand<VodChannelDecorator>(DoMoreCommand);
        }

        /// <summary>
        /// Opens the detail of a recent film.
        /// </summary>
        public IMvxCommand<VodChannelDecorator> MoreCommand { get; }

        #region Methods

        /// <summary>
        /// Opens the detail screen of the chosen title.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoMoreCommand(VodChannelDecorator decorator)
        {
            // The returned navigation task is not awaited, so the command returns before the
            // detail screen has opened.
            NavigationService
               .Navigate<VodChannelDetailViewModel, VodChannelDecorator>(
                    decorator);
        }

        #endregion
    }
}
