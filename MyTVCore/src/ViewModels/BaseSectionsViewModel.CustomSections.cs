using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using MyTV.ServiceModel;
using System.Runtime.CompilerServices;
using MyTV.Core.Contracts;
using System.Linq;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.Localization;
using MyTV.ServiceModel.Enums;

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

			// Runs only on iOS, on every appearance, so the custom sections are cleared first.
			// Prepare must have set Playlist first, or reading Playlist.Id throws.
			if (deviceInfo.Platform == DevicePlatform.Ios)
				AddCustomSections(Playlist.Id, true);
		}

		private void AddCustomSections(Guid? playlistId, bool clearCustomSectionsFirst = false)
		{
			// Fire-and-forget: ViewAppearing returns before any section is added.
			Task.Run(() =>
			{
				if (clearCustomSectionsFirst)
				{
					// The filter checks only IsCustom; the list holds this playlist's sections.
					var existingCustomSections = Sections.Where(x => x.Section.IsCustom).ToList();

					// An empty result means there is nothing to delete.
					if (existingCustomSections != null)
						existingCustomSections.ForEach(x => Sections.Remove(x));
				}

				// One custom section a custom type (favourites, recents), counted within the playlist.
				var customSections = Enum.GetValues<CustomSectionType>().Select(type => new Section { Name = type == CustomSectionType.RecentChannels ? LangResources.recents : LangResources.favourites, CustomSectionType = type });
				foreach (var section in customSections)
				{
					// Their custom type flags them as custom, which is what lets a later clearing
					// pass find and delete them.
					section.PlaylistId = playlistId;

					Sections.Insert(0, CreateSectionDecorator(section));
				}
			});
		}
	}
}
