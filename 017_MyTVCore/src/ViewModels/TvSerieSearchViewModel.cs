using System.Collections.Defaults;
using MvvmCross.Commands;
using MyTV.Backend.Enums;
using MyTV.Backend.Framework.Extensions;
using MyTV.Backend.ServiceModel;
using MyTV.Core.Decorators;
using MyTV.RestService.Backend.Request;
using MelviTra.Exceptions;
using Humanizer;
using MoreLinq;
using MyTV.ServiceModel;
using PropertyChanged;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Search over series channels, shown as TvSerieChannelDecorator items. All behaviour is
    /// inherited from BaseSearchViewModel.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class TvSerieSearchViewModel : BaseSearchViewModel<TvSerieChannelDecorator>
    {
        #region Private methods

        private void DoMoreCommand(TvSerieChannelDecorator decorator)
        {
            
        }

        #endregion
    }
}
