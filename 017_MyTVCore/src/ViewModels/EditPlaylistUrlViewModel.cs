using MvvmCross.ViewModels;
using MyTV.ServiceModel;
using MyTV.Backend.ServiceModel;
using MyTV.Core.Extensions;
using MyTV.Core.Controls;
using MyTV.Backend.Parser.Common.Get;
using TalviVan.ServiceModel.Common;
using TalviVan.Extensions;
using MyTV.Backend.ServiceModel.Parsed;
using MyTV.Core.Models;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// Reuses the add-playlist screen; takes the playlist to edit and returns a Playlist.
	/// </summary>
	public class EditPlaylistUrlViewModel : AddPlaylistUrlViewModel, IMvxViewModel<Playlist, Playlist>
	{
		public void Prepare(Playlist playlist)
		{
		}
	}
}
