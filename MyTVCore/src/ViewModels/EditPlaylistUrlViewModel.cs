using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// Reuses the add-playlist screen; takes the playlist to edit and returns a Playlist.
	/// </summary>
	public class EditPlaylistUrlViewModel : AddPlaylistUrlViewModel, IMvxViewModel<Playlist, Playlist>
	{
		private readonly IPlaylistCommand playlistCommand;
		private Playlist playlist;

		public EditPlaylistUrlViewModel(IPlaylistRetriever playlistRetriever, IUserDialogs userDialogs, IMvxTextProvider textProvider, IPlaylistCommand playlistCommand)
			: base(playlistRetriever, userDialogs, textProvider)
		{
			this.playlistCommand = playlistCommand;
			this.EditCommand = new MvxAsyncCommand(this.DoEditCommand);
		}

		/// <summary>
		/// Stores the new name and address, then reloads the playlist from the new address and
		/// closes with it.
		/// </summary>
		public IMvxCommand EditCommand { get; }

		/// <summary>
		/// The command the Done button is bound to: the edit command.
		/// </summary>
		public IMvxCommand EditPlaylistUrl => this.EditCommand;

		public void Prepare(Playlist playlist)
		{
			this.playlist = playlist;
			this.Name = playlist.Name;
			this.Url = playlist.M3UUrl;
		}

		private async Task DoEditCommand()
		{
			if (!this.Validate())
			{
				return;
			}

			this.playlist.Name = this.Name.Trim();
			this.playlist.M3UUrl = this.Url.Trim();
			await this.playlistCommand.UpdatePlaylistAsync(this.playlist);
			await this.playlistRetriever.ReloadAsync(this.playlist, true);
			await this.NavigationService.Close(this, this.playlist);
		}
	}
}
