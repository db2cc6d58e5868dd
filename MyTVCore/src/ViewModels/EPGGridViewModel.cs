using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MyTV.DataModel.Contracts;
using MvvmCross.ViewModels;
using MyTV.ServiceModel;
using System.Dynamic;
using MyTV.Core.Extensions;
using MyTV.Core.Contracts;
using MoreLinq.Extensions;
using MyTV.Core.Decorators;
using Humanizer;
using MyTV.Core.Models;

namespace MyTV.Core.ViewModels
{
	public class EPGGridViewModel : BaseDownloadProgrammeViewModel<Section>, ILoadableViewModel
	{
		public event EventHandler OnSetup;
		public event EventHandler SetupCompleted;

		public event EventHandler LoadCompleted;
		public event EventHandler<EPGGridProgrammeDecorator> ReminderRequested;

		private readonly IChannelQuery channelQuery;
		private readonly IProgrammeQuery programmeQuery;
		private readonly IProgrammeCommand programmeCommand;
		private Section section;

		/// <summary>
		/// One load at a time, in the order of the changes, so the last change's grid is shown.
		/// </summary>
		private readonly SemaphoreSlim loading = new SemaphoreSlim(1, 1);

		/// <summary>
		/// The guide of the section's live channels comes from the stored channels and programmes;
		/// a change of the stored programmes loads it again.
		/// </summary>
		public EPGGridViewModel(IChannelQuery channelQuery, IProgrammeQuery programmeQuery, IProgrammeCommand programmeCommand)
		{
			this.channelQuery = channelQuery;
			this.programmeQuery = programmeQuery;
			this.programmeCommand = programmeCommand;
		}

		/// <summary>
		/// One row a live channel of the section, with today's programmes.
		/// </summary>
		public MvxObservableCollection<EPGGridDecorator> EPGDecorators { get; } = new MvxObservableCollection<EPGGridDecorator>();

		public string SectionName => section?.Name;

		public override void Prepare(Section parameter)
		{
			// Raised before base.Prepare, so handlers run before the section reaches the base
			// class.
			OnSetup?.Invoke(this, null);

			base.Prepare(parameter);

			section = parameter;
			programmeCommand.DataModelChanged += OnDataModelChanged;
		}

		public override Task Initialize() => LoadAsync();

		/// <summary>
		/// Builds the rows of the section's live channels, each with the channel's programmes of
		/// today, and raises LoadCompleted.
		/// </summary>
		public async Task LoadAsync(CancellationToken token = default)
		{
			await loading.WaitAsync(token);
			try
			{
				var channels = await channelQuery.GetLivesInSectionAsync(section.Id.GetValueOrDefault(), token);
				var decorators = new List<EPGGridDecorator>();
				foreach (var channel in channels)
				{
					var programmes = await programmeQuery.GetAllForTodayAsync(channel.IndexableName, token);
					decorators.Add(new EPGGridDecorator
					{
						IndexableName = channel.IndexableName,
						ProgrammeDecorators = programmes.Select(programme => new EPGGridProgrammeDecorator(channel, programme)).ToList()
					});
				}

				EPGDecorators.Clear();
				EPGDecorators.AddRange(decorators);

				LoadCompleted?.Invoke(this, EventArgs.Empty);
			}
			finally
			{
				loading.Release();
			}
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			base.ViewDestroy(viewFinishing);

			// Once detached, SetupCompleted is no longer raised for the destroyed view.
			programmeCommand.DataModelChanged -= OnDataModelChanged;
		}

		private async void OnDataModelChanged(object sender, EventArgs e)
		{
			// Every data model change raises SetupCompleted with null arguments.
			SetupCompleted?.Invoke(this, null);
			// The grid is built again from the store; its LoadCompleted reloads the view.
			await LoadAsync();
		}
	}
}
