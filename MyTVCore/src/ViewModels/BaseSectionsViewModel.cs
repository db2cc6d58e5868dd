using System;
using System.Linq;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Components;
using MelviTra.Contracts.Core.DeviceInfo;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// One tab of a playlist's sections: the sections that hold channels of one type, each with
	/// its channel count. The view model is the tab's loadable entity: the table asks it to load
	/// its sections, then each section decorator to count its channels.
	/// </summary>
	public abstract partial class BaseSectionsViewModel : ILoadableEntity
	{
		private readonly ChannelType channelType;
		private readonly Type sectionDecoratorType;
		private readonly Type channelsViewModelType;
		private readonly ISectionQuery sectionQuery;
		private readonly IDeviceInfo deviceInfo;

		/// <summary>
		/// The section decorators are built through the container, one of sectionDecoratorType a
		/// section; opening a section shows a channelsViewModelType for it.
		/// </summary>
		protected BaseSectionsViewModel(ChannelType channelType, Type sectionDecoratorType, Type channelsViewModelType,
			string title, ISectionQuery sectionQuery, IDeviceInfo deviceInfo)
		{
			this.channelType = channelType;
			this.sectionDecoratorType = sectionDecoratorType;
			this.channelsViewModelType = channelsViewModelType;
			this.sectionQuery = sectionQuery;
			this.deviceInfo = deviceInfo;
			Title = title;
			OpenItemCommand = new MvxAsyncCommand<MvxNotifyPropertyChanged>(DoOpenItemCommand);
		}

		public string Title { get; }

		public MvxObservableCollection<BaseSectionDecorator> Sections { get; } = new MvxObservableCollection<BaseSectionDecorator>();

		public ILoadableEntity LoadableEntity => this;

		public IMvxAsyncCommand<MvxNotifyPropertyChanged> OpenItemCommand { get; }

		/// <summary>
		/// Raised when the tab's view is destroyed.
		/// </summary>
		public event EventHandler Closed;

		/// <summary>
		/// Loads the playlist's sections of this tab's channel type once, in their order, and
		/// raises LoadCompleted.
		/// </summary>
		public async void LoadIfNeededAsync()
		{
			if (Sections.Any(decorator => !decorator.Section.IsCustom))
			{
				LoadCompleted?.Invoke(this, EventArgs.Empty);
				return;
			}

			var sections = await sectionQuery.GetAllAsync(channelType, playlistId: Playlist.Id).ConfigureAwait(false);
			Sections.AddRange(sections.Select(CreateSectionDecorator));
			LoadCompleted?.Invoke(this, EventArgs.Empty);
		}

		public void CancelLoadingIfNeeded()
		{
			foreach (var decorator in Sections)
			{
				decorator.CancelLoadingIfNeeded();
			}
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			base.ViewDestroy(viewFinishing);

			Closed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Opens the channels of a section.
		/// </summary>
		protected virtual Task DoOpenItemCommand(MvxNotifyPropertyChanged decorator) =>
			NavigationService.Navigate(channelsViewModelType, ((BaseSectionDecorator)decorator).Section);

		private BaseSectionDecorator CreateSectionDecorator(Section section)
		{
			var decorator = (BaseSectionDecorator)Mvx.IoCProvider.IoCConstruct(sectionDecoratorType);
			decorator.Section = section;
			return decorator;
		}
	}
}
