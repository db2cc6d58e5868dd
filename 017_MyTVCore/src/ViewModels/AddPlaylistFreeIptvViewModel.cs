using Acr.UserDialogs;
using MyTV.Core.Contracts;
using MyTV.Core.Contracts.Services;
using MyTV.ServiceModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Add playlist free iptv view model class.
    /// </summary>
    public partial class AddPlaylistFreeIptvViewModel : MvxNavigationViewModel, IMvxViewModelResult<Playlist>, ICloseable
    {
        /// <summary>
        /// Gets or sets the close completion source.
        /// </summary>
        /// <value>The close completion source.</value>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// Picker view selected changed command perform.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void DoPickerViewSelectedChangedCommand(FreeIptvEntry obj)
        {
            // A null selection leaves Url as it was. Any other entry replaces Url with its
            // address, including anything the user typed there.
            if (obj != null) Url = obj.Url;
        }
    }
}
