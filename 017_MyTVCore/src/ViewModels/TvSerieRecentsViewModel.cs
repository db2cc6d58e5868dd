using MvvmCross.Commands;
using MyTV.Backend.Framework.Extensions;
using MyTV.Backend.ServiceModel;
using MyTV.Core.Decorators;
using MyTV.RestService.Backend.Request;
using MyTV.ServiceModel;
using MelviTra.Exceptions;
using MoreLinq;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Recently watched series channels. All behaviour is inherited from BaseRecentsViewModel.
    /// </summary>
    public class TvSerieRecentsViewModel : BaseRecentsViewModel<TvSerieChannelDecorator>
    {
        #region Private methods

        private void DoMoreCommand(TvSerieChannelDecorator decorator)
        {
            
        }

        #endregion
    }
}
