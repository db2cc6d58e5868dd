using System;
using MyTV.RestService;
using MelviTra.RestService.Core;
using MyTV.Core.DispatchPriorities;
using MyTV.Core.Enums;
using MyTV.Core.YouTube;
using Plugin.InAppBilling;
using MyTV.Core.Localization;
using MelviTra.Contracts.Core;
using System.Collections.Generic;
using MyTV.Core.Models;
using AutoMapper;
using System.Linq;
using MelviTra.QueuedTaskProcessor.Core;
using Microsoft.Extensions.Logging;
using MoreLinq;
using MelviTra.Zipper.Core;
using MimeTypesMap;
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
using MyTV.Core.Commands;
using MyTV.Core.Factories;
using MyTV.Core.Messages;
using MyTV.Core.Plugins;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Acr.UserDialogs;
using MyTV.ServiceModel.YouTube;

namespace MyTV.Core.ViewModels
{
	public partial class SearchParentViewModel : MvxNavigationViewModel<Playlist>
	{
		/// <summary>
		/// Raised with null event args, so handlers must not read them.
		/// </summary>
		public event EventHandler TogglePlaylistChooser;

		public MvxObservableCollection<PlaylistDecorator> Playlists { get; private set; }

		public override void Prepare(Playlist parameter)
		{
			this.Playlists = new MvxObservableCollection<PlaylistDecorator>();

			this.LoadPlaylists();

			// A selected search item is routed through DoSearchCommand, which closes the parent
			// before passing the item on.
			MessagingService.Instance.Subscribe<SearchItemDidSelectMessage>(
				(message) => this.DoSearchCommand(message.Content));
		}

		public override void ViewAppearing()
		{
			base.ViewAppearing();

			this.PlayNavigationSound();
		}

		/// <summary>
		/// ParentViewModel must implement ICloseable; the cast throws otherwise.
		/// </summary>
		private async void DoSearchCommand(SearchItem searchItem)
		{
			((ICloseable)this.ParentViewModel).Close();

			// Publishing waits 250 ms after the close so the parent has time to go before
			// SearchItemSelectedMessage handlers run.
			await Task.Delay(250);

			MessagingService.Instance.Publish(new SearchItemSelectedMessage(searchItem));
		}

		private void LoadPlaylists()
		{
			var dataModel = DataModelService.Instance.Read();

			// The YouTube entry always comes first, with id -1, which no stored playlist can have
			// after the filter below.
			this.Playlists.Add(new PlaylistDecorator(-1, "Youtube", "icon-youtube"));
			// Only ids above zero pass, and a null id fails the lifted comparison, so
			// GetValueOrDefault never yields 0 here.
			this.Playlists.AddRange(dataModel.Playlists.Where(x => x.Id > 0).Select(x => new PlaylistDecorator(x.Id.GetValueOrDefault(0), x.Name, $"{x.IconUrl}s")));
		}

		protected void DoOpenPlaylistChooser()
		{
			this.TogglePlaylistChooser?.Invoke(this, null);
		}
	}
}
