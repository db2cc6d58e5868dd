using System.Collections.Defaults;
using MyTV.Backend.Enums;
using MyTV.Backend.Framework.Extensions;
using MyTV.Backend.ServiceModel;
using MyTV.Core.Decorators;
using MyTV.RestService.Backend.Request;
using MyTV.ServiceModel;
using MelviTra.Exceptions;
using MvvmCross.Commands;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Series channel favourites. All loading and display behaviour is inherited from
    /// BaseFavoritesViewModel.
    /// </summary>
    public class TvSerieFavoritesViewModel : BaseFavoritesViewModel<TvSerieChannelDecorator>
    {
        #region Private methods

        private void DoMoreCommand(TvSerieChannelDecorator decorator)
        {
            
        }

        #endregion
    }
}
