using System.Linq;
using System.Runtime.CompilerServices;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
    public class VodRecentsViewModel : BaseRecentsViewModel<VodChannelDecorator>
    {
        #region Methods

        /// <summary>
        /// Highlights the chosen title at 1.1 and shrinks the rest to 0.8, then opens its detail
        /// screen full screen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoMoreCommand(VodChannelDecorator decorator)
        {
            // NewMovies and SuggestedMovies are matched by reference.
            foreach(var channel in NewMovies)
                channel.Scale = channel == decorator
                                    ? 1.1
                                    : 0.8;
            foreach(var channel in SuggestedMovies)
                channel.Scale = channel == decorator
                                    ? 1.1
                                    : 0.8;
            // Recents entries are matched by ChannelId, so a different object for the same title
            // is still highlighted.
            if(SuggestedMovies
              .ToList()
              .Any(d => d.ChannelId == decorator.ChannelId))
                DataModel
                   .Section
                   .VodRecentsSection
                   .Channel
                   .ToList()
                   .ForEach(
                        m => m.Scale = m.ChannelId == decorator.ChannelId
                                           ? 1.1
                                           : 0.8);
            else
                DataModel
                   .Section
                   .VodRecentsSection
                   .Channel
                   .ToList()
                   .ForEach(
                        m => m.Scale = m.ChannelId == decorator.ChannelId
                                           ? 1.1
                                           : 0.8);
            NavigationService
               .Navigate<VodChannelDetailViewModel, VodChannelDecorator>(
                    decorator,
                    PresentationIntent.FullScreen);
        }

        #endregion
    }
}
