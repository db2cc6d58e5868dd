using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
	public partial class AddPlaylistCodeViewModel : MvxNavigationViewModel, IMvxViewModelResult<Playlist>, ICloseable
	{
		/// <summary>
		/// MvvmCross navigation sets this source; completing it hands the Playlist result back to
		/// the caller.
		/// </summary>
		public TaskCompletionSource<object> CloseCompletionSource { set; get; }
	}
}
