using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using MyTV.Core.Messages;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
	public partial class AddPlaylistCodeViewModel : MvxNavigationViewModel, IMvxViewModelResult<Playlist>, ICloseable
	{
		private readonly IPlaylistRetriever playlistRetriever;
		private readonly IPlaylistQuery playlistQuery;
		private readonly IUserDialogs userDialogs;
		private readonly IMvxTextProvider textProvider;
		private readonly IMvxMessenger messenger;
		private MvxSubscriptionToken completedToken;

		private string name;
		private string code;
		private string pwd;

		public AddPlaylistCodeViewModel(IPlaylistRetriever playlistRetriever, IPlaylistQuery playlistQuery, IUserDialogs userDialogs, IMvxTextProvider textProvider, IMvxMessenger messenger)
		{
			this.messenger = messenger;
			this.playlistRetriever = playlistRetriever;
			this.playlistQuery = playlistQuery;
			this.userDialogs = userDialogs;
			this.textProvider = textProvider;

			this.EditCommand = new MvxAsyncCommand(this.DoEditCommand);
			this.CloseCommand = new MvxAsyncCommand(() => this.NavigationService.Close(this));
		}

		/// <summary>
		/// MvvmCross navigation sets this source; completing it hands the Playlist result back to
		/// the caller.
		/// </summary>
		public TaskCompletionSource<object> CloseCompletionSource { set; get; }

		public string Name { get => this.name; set => this.SetProperty(ref this.name, value); }

		/// <summary>
		/// The code the playlist was shared under: its ticket id.
		/// </summary>
		public string Code { get => this.code; set => this.SetProperty(ref this.code, value); }

		/// <summary>
		/// The password the playlist was shared with.
		/// </summary>
		public string Pwd { get => this.pwd; set => this.SetProperty(ref this.pwd, value); }

		public string NameTextFieldPlaceholder => this.textProvider.GetText("error_playlist_name_empty");

		public string CodeTextFieldPlaceholder => this.textProvider.GetText("error_playlist_code_empty");

		public string PwdTextFieldPlaceholder => this.textProvider.GetText("playlist_password_hint");

		/// <summary>
		/// Retrieves the shared playlist by its code and password and closes with it once stored.
		/// </summary>
		public IMvxCommand EditCommand { get; }

		/// <summary>
		/// The command the Done button is bound to: the edit command.
		/// </summary>
		public IMvxCommand EditPlaylistCommand => this.EditCommand;

		public IMvxCommand CloseCommand { get; }

		/// <summary>
		/// A code and a password of at least the minimum length are required; a playlist the
		/// backend refuses is not stored, the retriever has told why, and the screen stays.
		/// </summary>
		private async Task DoEditCommand()
		{
			if (string.IsNullOrWhiteSpace(this.Code))
			{
				this.userDialogs.Toast(this.textProvider.GetText("error_playlist_code_empty"));
				return;
			}

			if (string.IsNullOrEmpty(this.Pwd) || this.Pwd.Length < Constants.DefaultPlaylistMinPasswordLength)
			{
				this.userDialogs.Toast(this.textProvider.GetText("error_playlist_pwd_empty_or_too_short"));
				return;
			}

			// The retriever stores the playlist's channels after it returns; its completed message
			// tells when the playlist is stored whole.
			this.completedToken ??= this.messenger.Subscribe<PlaylistCompletedMessage>(this.OnPlaylistCompleted);
			await this.playlistRetriever.RetrieveAsync(this.Code.Trim(), default, this.Pwd, this.Name?.Trim());
		}

		private async void OnPlaylistCompleted(PlaylistCompletedMessage message)
		{
			if (!message.Success || message.TicketId != this.Code?.Trim())
			{
				return;
			}

			var playlist = await this.playlistQuery.GetByTicketIdAsync(message.TicketId);

			if (playlist != null)
			{
				await this.NavigationService.Close(this, playlist);
			}
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			this.completedToken?.Dispose();
			base.ViewDestroy(viewFinishing);
		}
	}
}
