using MelviTra.RestService;
using MyTV.Core.Contracts;
using MyTV.Core.Contracts.Services;
using MyTV.ServiceModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Add playlist URL view model class.
    /// </summary>
    public class AddPlaylistUrlViewModel : MvxNavigationViewModel, IMvxViewModelResult<Playlist>, ICloseable
    {
        /// <summary>
        /// Gets or sets the close completion source.
        /// </summary>
        /// <value>The close completion source.</value>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }
}
