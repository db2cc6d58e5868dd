using System;
using MyTV.RestService;
using MelviTra.RestService.Core;
using MyTV.Core.Enums;
using MyTV.Core.Localization;
using MelviTra.Contracts.Core;
using System.Collections.Generic;
using MyTV.Core.Models;
using AutoMapper;
using System.Linq;
using MyTV.DataModel.Contracts;
using MvvmCross.Plugin.Messenger;
using Microsoft.Extensions.Logging;
using MoreLinq;
using MelviTra.Zipper.Core;
using MelviTra.NotificationService.Core;
using Microsoft.AppCenter.Crashes;
using MyTV.DataModel;
using MyTV.Backend.Parser;
using MyTV.Backend.Enums;
using MyTV.ServiceModel;
using MyTV.Backend.ServiceModel;
using MelviTra.Player.Core;
using MelviTra.ServiceModel.Core;
using MvvmCross.Navigation;
using Humanizer;
using MyTV.Core.Decorators;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Acr.UserDialogs;

namespace MyTV.Core.ViewModels
{
	public partial class SearchParentViewModel : MvxNavigationViewModel<Playlist>
	{
		private readonly IPlaylistQuery playlistQuery;
		private readonly IMvxMessenger messenger;
		private string searchTerm;
		private int selectedIndex;
		private bool scopesShown;

		/// <summary>
		/// Raised with null event args, so handlers must not read them.
		/// </summary>
		public event EventHandler TogglePlaylistChooser;

		public MvxObservableCollection<PlaylistDecorator> Playlists { get; private set; }

		/// <summary>
		/// The scopes of the search bar: live, VOD, series, in the order of SelectedIndex.
		/// </summary>
		public string[] SearchScopeTitles { get; } = { LangResources.live, LangResources.movies, LangResources.tv_series };

		/// <summary>
		/// The text searched; each change searches again.
		/// </summary>
		public string SearchTerm
		{
			get => searchTerm;
			set
			{
				if (SetProperty(ref searchTerm, value))
					this.DoSearchCommand(this.CreateSearchItem());
			}
		}

		/// <summary>
		/// The selected scope; each change searches again.
		/// </summary>
		public int SelectedIndex
		{
			get => selectedIndex;
			set
			{
				if (SetProperty(ref selectedIndex, value))
					this.DoSearchCommand(this.CreateSearchItem());
			}
		}

		public SearchParentViewModel(IPlaylistQuery playlistQuery, IMvxMessenger messenger)
		{
			this.playlistQuery = playlistQuery;
			this.messenger = messenger;
		}

		/// <summary>
		/// The playlist opened, if any, is the one chosen at first.
		/// </summary>
		public override void Prepare(Playlist parameter)
		{
			this.Playlists = new MvxObservableCollection<PlaylistDecorator>();

			this.LoadPlaylists(parameter);
		}

		/// <summary>
		/// The first appearance shows the lists of the three scopes (live, VOD, series), which
		/// the searches of their scope go to.
		/// </summary>
		public override async void ViewAppearing()
		{
			base.ViewAppearing();

			if (scopesShown)
				return;

			scopesShown = true;
			await NavigationService.Navigate<LiveSearchViewModel, MyTV.ServiceModel.Section>(null);
			await NavigationService.Navigate<VodSearchViewModel, MyTV.ServiceModel.Section>(null);
			await NavigationService.Navigate<TvSerieSearchViewModel, MyTV.ServiceModel.Section>(null);
		}

		/// <summary>
		/// The search goes to the scope's list, which shows the channels found.
		/// </summary>
		private void DoSearchCommand(SearchItem searchItem)
		{
			messenger.Publish(searchItem);
		}

		private SearchItem CreateSearchItem() => new SearchItem(this)
		{
			Query = this.SearchTerm,
			InnerViewType = this.SelectedIndex == 0 ? InnerViewType.LiveSearch : this.SelectedIndex == 1 ? InnerViewType.VodSearch : InnerViewType.TvSerieSearch,
			Playlists = this.Playlists.Where(x => x.IsSelected).Select(x => x.Playlist).ToList(),
		};

		private async void LoadPlaylists(Playlist parameter)
		{
			var playlists = await playlistQuery.GetAllAsync();

			this.Playlists.AddRange(playlists.Select(x => new PlaylistDecorator { Playlist = x, IsSelected = x.Id == parameter?.Id }));
		}

		protected void DoOpenPlaylistChooser()
		{
			this.TogglePlaylistChooser?.Invoke(this, null);
		}
	}
}
