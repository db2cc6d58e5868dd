/*
 * A navigation view model that receives a list of update frequencies and is typed to return a
 * selection of one. Prepare ignores the list it is given.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.Core.Extensions;
using MyTV.Core.Models;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
    public class PlaylistAutoReloadingSettingsEntriesViewModel : MvxNavigationViewModel, IMvxViewModelResult<Selection<UpdateFrequency>>, IMvxViewModel<IList<UpdateFrequency>, Selection<UpdateFrequency>>
    {
        /// <summary>
        /// IMvxViewModelResult requires this property; MvvmCross navigation sets it to carry the
        /// result back.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { set; get; }

        public void Prepare(IList<UpdateFrequency> parameter)
        {
        }
    }
}
