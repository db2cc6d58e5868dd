using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using MyTV.ServiceModel;
using System.Runtime.CompilerServices;
using MyTV.Core.Contracts;
using TalviVan.Contracts.Core;
using System.Linq;
using MyTV.Backend.Parser.Common.Get;
using MyTV.Core.Extensions;
using MyTV.Core.Properties;
using Xamarin.Essentials;

namespace MyTV.Core.ViewModels
{
	public abstract partial class BaseSectionsViewModel : MvxNavigationViewModel, IMvxViewModel<Playlist>
	{
		public Playlist Playlist { get; private set; }

		public event EventHandler LoadCompleted;

		protected bool IsSearching { get; set; }

		public void Prepare(Playlist parameter)
		{
			Playlist = parameter;
		}

		public override void ViewAppearing()
		{
			base.ViewAppearing();

			// Runs only on iOS, on every appearance. Prepare must have set Playlist first, or
			// reading Playlist.Id throws.
			if (DeviceInfo.Platform == DevicePlatform.iOS)
				AddCustomSections(Playlist.Id);
		}

		private void AddCustomSections(Guid? playlistId, bool clearCustomSectionsFirst = false)
		{
			// Fire-and-forget: ViewAppearing returns before any section is written.
			Task.Run(async () =>
			{
				if (clearCustomSectionsFirst)
				{
					// The filter checks only IsCustom, so this removes custom sections of every
					// playlist.
					var query = new LocalQuery<Section>
					{
						Filter = x => x.IsCustom,
					};

					var existingCustomSections = await gridService.GetAsync(query);
					// A null result means there is nothing to delete.
					if (existingCustomSections != null)
						await gridService.DeleteAsync(existingCustomSections.Value.Select(x => x.Id));
				}

				var genericSections = await sectionService.GetAsync(playlistId);
				foreach (var section in genericSections)
				{
					// Flagging these as custom is what lets a later clearing pass find and delete
					// them.
					section.IsCustom = true;
					section.PlaylistId = playlistId;

					await gridService.CreateAsync(section);
				}
			});
		}
	}
}
