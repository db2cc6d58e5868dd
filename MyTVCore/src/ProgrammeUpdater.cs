/*
 * Keeps the stored programme guide up to date. Restart runs Start at once and then every hour on a
 * timer, and ForceUpdateAsync runs an update on demand, optionally for one section only. Both
 * first call Setup, which creates the cancellation source if it is missing and, on first use,
 * loads BackgroundTaskState from the stored ProgrammeUpdate task. UpdateProgrammes runs under a
 * one-slot semaphore, so only one update proceeds at a time. It collects the indexable names of
 * live channels, fetches their programmes in batches from the REST service, stores them and
 * publishes an EpgChangedMessage. Progress goes both to a stored BackgroundTask record and to
 * BackgroundTaskState.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MelviTra.ServiceModel.Core.Enums;
using Microsoft.Extensions.Logging;
using MoreLinq;
using MvvmCross.Base;
using MvvmCross.Localization;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using MyTV.Core.Messages;
using MyTV.DataModel.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Settings;

namespace MyTV.Core
{
	public class ProgrammeUpdater : MvxNotifyPropertyChanged, IProgrammeUpdater
	{
		private readonly SemaphoreSlim semaphoreSlim;
		private readonly IMyTVRestService restService;
		private readonly IProgrammeCommand programmeCommand;
		private readonly IProgrammeQuery programmeQuery;
		private readonly IChannelQuery channelQuery;
		private readonly IBackgroundTaskQuery backgroundTaskQuery;
		private readonly IBackgroundTaskCommand backgroundTaskCommand;
		private readonly ILogger<ProgrammeUpdater> logger;
		private readonly IUserDialogs userDialogs;
		private readonly IMvxTextProvider resourceLoader;
		private readonly IMvxMainThreadAsyncDispatcher mainThreadDispatcher;
		private readonly IMvxMessenger messenger;
		/// <summary>
		/// Start and Cancel share this source. Cancel disposes it and sets it to null, and the next
		/// Setup creates a fresh one.
		/// </summary>
		private CancellationTokenSource cancellationTokenSource;
		private Timer timer;
		/// <summary>
		/// None means the state has not been read from storage yet; Setup replaces it with the
		/// stored state, or with Idle.
		/// </summary>
		private BackgroundTaskState backgroundTaskState = BackgroundTaskState.None;

		public BackgroundTaskState BackgroundTaskState
		{
			get => backgroundTaskState;
			private set
			{
				// SetProperty returns false when the value is unchanged, so setting Idle twice in
				// a row raises the event only once.
				if (SetProperty(ref backgroundTaskState, value))
					BackgroundTaskStateChanged?.Invoke(this, value);
			}
		}

		public event EventHandler<BackgroundTaskState> BackgroundTaskStateChanged;

		public ProgrammeUpdater(IMyTVRestService restService,
			IProgrammeCommand programmeCommand,
			IProgrammeQuery programmeQuery,
			IChannelQuery channelQuery,
			IBackgroundTaskQuery backgroundTaskQuery,
			IBackgroundTaskCommand backgroundTaskCommand,
			ILogger<ProgrammeUpdater> logger,
			IUserDialogs userDialogs,
			IMvxTextProvider resourceLoader,
			IMvxMainThreadAsyncDispatcher mainThreadDispatcher,
			IMvxMessenger messenger)
		{
			this.restService = restService;
			this.programmeCommand = programmeCommand;
			this.programmeQuery = programmeQuery;
			this.channelQuery = channelQuery;
			this.backgroundTaskQuery = backgroundTaskQuery;
			this.backgroundTaskCommand = backgroundTaskCommand;
			this.logger = logger;
			this.userDialogs = userDialogs;
			this.resourceLoader = resourceLoader;
			this.mainThreadDispatcher = mainThreadDispatcher;
			this.messenger = messenger;

			semaphoreSlim = new SemaphoreSlim(1, 1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Cancel()
		{
			// Cancel is requested before the source is disposed, so a run already holding the
			// token sees it at its next batch check; the state becomes Idle even when nothing was
			// running.
			cancellationTokenSource?.Cancel();
			cancellationTokenSource?.Dispose();
			cancellationTokenSource = null;

			BackgroundTaskState = BackgroundTaskState.Idle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Restart()
		{
			// The old timer is disposed before the new one is made, so repeated calls leave a
			// single timer. A due time of 0 runs Start immediately.
			Task.Factory.StartNew(() =>
			{
				timer?.Dispose();

				// Every one hour kickstart programme-updater-task
				timer = new Timer(Start, null, 0, (long)TimeSpan.FromHours(1).TotalMilliseconds);
			});
		}
		
		/// <summary>
		/// Updates now, whatever AutoUpdateProgrammes says; with a section, only its channels.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task ForceUpdateAsync(Guid? sectionId = default, CancellationToken token = default)
		{
			Setup();

			// The caller's token is used here, not cancellationTokenSource, so Cancel doesn't stop
			// a forced update.
			await UpdateProgrammes(token, sectionId);

			// The state ends as Idle even after UpdateProgrammes has set it to Completed.
			BackgroundTaskState = BackgroundTaskState.Idle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async void Start(object state)
		{
			Setup();

			// Cancel on another thread may clear the source once Setup has run; a cancelled run
			// updates nothing.
			var token = cancellationTokenSource?.Token ?? new CancellationToken(true);
			// AutoUpdateProgrammes gates only the timed runs; ForceUpdateAsync ignores it.
			if (Settings.AutoUpdateProgrammes && !token.IsCancellationRequested)
				await UpdateProgrammes(token);

			BackgroundTaskState = BackgroundTaskState.Idle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Setup()
		{
			if (cancellationTokenSource == null)
				cancellationTokenSource = new CancellationTokenSource();

			if (BackgroundTaskState == BackgroundTaskState.None)
			{
				// Relevamento background-task state attuale
				var backgroundTask = backgroundTaskQuery.GetByBackgroundTaskTypeAsync(BackgroundTaskType.ProgrammeUpdate).Result;
				BackgroundTaskState = backgroundTask?.BackgroundTaskState ?? BackgroundTaskState.Idle;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async Task UpdateProgrammes(System.Threading.CancellationToken token, Guid? sectionId = null)
		{
			// A second caller waits here until the first run finishes, or stops with
			// OperationCanceledException if its token is cancelled while it waits.
			await semaphoreSlim.WaitAsync(token);
			BackgroundTaskState = BackgroundTaskState.Running;

			// Skips the run if the last successful update was within three hours in either
			// direction. For example, a last update at 10:00 UTC skips a run at 12:30 but not one
			// at 13:30.
			if (Math.Abs(DateTime.UtcNow.Subtract(Settings.LastFidasEpgUpdateTime).TotalHours) <= 3)
			{
				BackgroundTaskState = BackgroundTaskState.Idle;
				semaphoreSlim.Release();
				return;
			}

			// A storage error outside the batches' own handling still frees the updater for the
			// next run.
			try
			{
				var count = 0;
				var before = DateTime.Now;
				// The stored record moves from Starting to Downloading and Updating, and ends as
				// Completed or Error.
				var backgroundTask = await backgroundTaskCommand.CreateBackgroundTask(new BackgroundTask { BackgroundTaskType = BackgroundTaskType.ProgrammeUpdate, BackgroundTaskState = BackgroundTaskState.Starting });

				// StartNew with an async lambda gives a task of a task; awaiting it yields the
				// inner task, whose Result is read when the batches are built.
				var ids = await Task.Factory.StartNew(async () =>
				{
					// Without a section this is Guid.Empty, but the filter below is applied only
					// when sectionId is not null.
					var parentId = sectionId.GetValueOrDefault();
					IEnumerable<Channel> channels = await channelQuery.GetLivesWithValidIndexableNameAsync();

					// With a section, only the channels of that section are kept.
					if (sectionId != default)
						channels = channels.Where(ch => ch.SectionId == parentId);

					var ids = channels.Select(c => c.IndexableName).ToArray();

					backgroundTask.BackgroundTaskState = BackgroundTaskState.Downloading;
					backgroundTask.LastModifiedDate = DateTime.UtcNow;
					await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);

					return ids;
				});

				var aggregatedDictionary = new ConcurrentDictionary<string, Programme[]>();

				try
				{
					// Each chunk holds up to Settings.RequiredProgrammesIds names; 250 names with
					// a size of 100 give chunks of 100, 100 and 50. Each chunk is one request
					// covering today (UTC) plus Settings.Days.
					var splitIds = ids.Result.Batch(Settings.RequiredProgrammesIds);

					foreach (var chunk in splitIds)
					{
						// Cancellation is checked only between batches, and it ends in the catch
						// below, which marks the record Error.
						if (token.IsCancellationRequested)
							throw new OperationCanceledException();

						var result = await restService.GetProgrammesAsync(chunk, DateTime.UtcNow.Date, DateTime.UtcNow.Date.AddDays(Settings.Days));

						// One invalid response aborts every remaining batch, and nothing is
						// stored.
						if (!result.IsValid)
							throw new Exception($"{result.Error.Description} - {result.Error.Message}");

						// Counts programmes across all channels in the response; two channels with
						// 12 and 8 programmes add 20.
						count += result.Result.Values.Aggregate(0, (total, p) => total + p.Length);
						// A channel returned again in a later batch overwrites its earlier entry.
						result.Result.ForEach(x => aggregatedDictionary[x.Key] = x.Value);
					}
				}
				catch (Exception e)
				{
					// A download failure is logged and marked Error, and the method returns
					// without rethrowing, so stored programmes stay as they were.
					logger.LogError(e, "Error while updating programmes");
	                backgroundTask.BackgroundTaskState = BackgroundTaskState.Error;

	                await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);

	                BackgroundTaskState = BackgroundTaskState.Idle;
	                semaphoreSlim.Release();
	                return;
				}

				backgroundTask.BackgroundTaskState = BackgroundTaskState.Updating;
				await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);

				try
				{
					var aggregated = aggregatedDictionary.SelectMany(x => x.Value);

					if (Settings.ClearEpgCache)
						await programmeCommand.DeleteProgrammesAsync(DateTime.MaxValue);

					await programmeCommand.SaveAllAsync(aggregated.ToList());

					logger.LogInformation($"{count} Programmes inserted in {DateTime.Now.Subtract(before).TotalSeconds}s");

					// For a section update the message carries that section's ID; otherwise its
					// sender is this updater.
					if (sectionId != default)
						messenger.Publish(new EpgChangedMessage(sectionId.Value)
						{
							Success = true
						});
					else
						messenger.Publish(new EpgChangedMessage(this)
						{
							Success = true
						});

					// The throttle time advances only after a successful save, so a failed run is
					// tried again on the next tick.
					Settings.LastFidasEpgUpdateTime = DateTime.UtcNow;
				}
				catch (Exception e)
				{
					logger.LogError(e, "Error while updating programmes");
	                backgroundTask.BackgroundTaskState = BackgroundTaskState.Error;

	                await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);

	                BackgroundTaskState = BackgroundTaskState.Idle;
	                semaphoreSlim.Release();
	                return;
	            }

				backgroundTask.BackgroundTaskState = BackgroundTaskState.Completed;
				await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);
			}
			catch
			{
				// Any other failure, such as one while writing the BackgroundTask record, still
				// frees the semaphore and resets the state before it is rethrown.
				BackgroundTaskState = BackgroundTaskState.Idle;
				semaphoreSlim.Release();
				throw;
			}

			semaphoreSlim.Release();
			// On success the state is Completed here, but both callers then set it to Idle.
			BackgroundTaskState = BackgroundTaskState.Completed;
		}

	}
}
