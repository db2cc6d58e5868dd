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
using MvvmCross.ViewModels;
using MyTV.Backend.ServiceModel;
using MyTV.Core.Contracts;
using MyTV.Core.Messages;
using MyTV.DataModel.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core
{
	/// <summary>
	/// Downloads programme guides in batches for channels that have a FidasId and stores them,
	/// tracking progress both in a BackgroundTask record and in BackgroundTaskState.
	/// </summary>
	public class ProgrammeUpdater : MvxNotifyPropertyChanged, IProgrammeUpdater
	{
		private readonly SemaphoreSlim semaphoreSlim;
		private readonly IMyTVRestService restService;
		private readonly IProgrammeCommand programmeCommand;
		private readonly IProgrammeQuery programmeQuery;
		private readonly IBackgroundTaskQuery backgroundTaskQuery;
		private readonly IBackgroundTaskCommand backgroundTaskCommand;
		private readonly ILogger<ProgrammeUpdater> logger;
		private readonly IUserDialogs userDialogs;
		private readonly IMvxTextProvider resourceLoader;
		private readonly IMvxMainThreadAsyncDispatcher mainThreadDispatcher;
		private CancellationTokenSource cancellationTokenSource;
		private Timer timer;
		private BackgroundTaskState backgroundTaskState;

		public BackgroundTaskState BackgroundTaskState
		{
			get => backgroundTaskState;
			private set
			{
				// The event fires only when the state actually changes.
				if (SetProperty(ref backgroundTaskState, value))
					BackgroundTaskStateChanged?.Invoke(this, value);
			}
		}

		public event EventHandler<BackgroundTaskState> BackgroundTaskStateChanged;

		public ProgrammeUpdater(IMyTVRestService restService,
			IProgrammeCommand programmeCommand,
			IProgrammeQuery programmeQuery,
			IBackgroundTaskQuery backgroundTaskQuery,
			IBackgroundTaskCommand backgroundTaskCommand,
			ILogger<ProgrammeUpdater> logger,
			IUserDialogs userDialogs,
			IMvxTextProvider resourceLoader,
			IMvxMainThreadAsyncDispatcher mainThreadDispatcher)
		{
			this.restService = restService;
			this.programmeCommand = programmeCommand;
			this.programmeQuery = programmeQuery;
			this.backgroundTaskQuery = backgroundTaskQuery;
			this.backgroundTaskCommand = backgroundTaskCommand;
			this.logger = logger;
			this.userDialogs = userDialogs;
			this.resourceLoader = resourceLoader;
			this.mainThreadDispatcher = mainThreadDispatcher;

			semaphoreSlim = new SemaphoreSlim(1, 1);
		}

		/// <summary>
		/// The next Start creates a fresh token source.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Cancel()
		{
			cancellationTokenSource?.Cancel();
			cancellationTokenSource?.Dispose();
			cancellationTokenSource = null;

			BackgroundTaskState = BackgroundTaskState.Idle;
		}

		/// <summary>
		/// Replaces any earlier timer; with a due time of 0 the first run is immediate.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Restart()
		{
			Task.Factory.StartNew(() =>
			{
				timer?.Dispose();

				// Every one hour kickstart programme-updater-task
				timer = new Timer(Start, null, 0, (long)TimeSpan.FromHours(1).TotalMilliseconds);
			});
		}
		
		/// <summary>
		/// Timer callback on a thread-pool thread; Completed from UpdateProgrammes lasts only until
		/// the reset to Idle below.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private async void Start(object state)
		{
			Setup();

			if (Settings.AutoUpdateProgrammes)
				await UpdateProgrammes(cancellationTokenSource.Token);

			BackgroundTaskState = BackgroundTaskState.Idle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Setup()
		{
			if (cancellationTokenSource == null)
				cancellationTokenSource = new CancellationTokenSource();

			// Only on first use is the state read from the last stored background task, blocking
			// on its result.
			if (BackgroundTaskState == BackgroundTaskState.None)
			{
				// Relevamento background-task state attuale
				var backgroundTask = backgroundTaskQuery.GetLastBackgroundTask().Result;
				BackgroundTaskState = backgroundTask.State;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async Task UpdateProgrammes(System.Threading.CancellationToken token, Guid? sectionId = null)
		{
			await semaphoreSlim.WaitAsync(token);
			BackgroundTaskState = BackgroundTaskState.Running;

			// Math.Abs also skips a stored time in the future. With hourly ticks and a last update
			// at 09:00, the ticks at 10, 11 and 12 are skipped (exactly 3 h still counts), so
			// 13:00 downloads.
			if (Math.Abs(DateTime.UtcNow.Subtract(Settings.LastFidasEpgUpdateTime).TotalHours) <= 3)
			{
				BackgroundTaskState = BackgroundTaskState.Idle;
				semaphoreSlim.Release();
				return;
			}

			var count = 0;
			var before = DateTime.Now;
			var backgroundTask = await backgroundTaskCommand.CreateBackgroundTask(new BackgroundTask { Kind = BackgroundTaskKind.UpdateProgrammes, State = BackgroundTaskState.Starting });

			// Awaiting StartNew with an async lambda yields the inner task, so ids.Result below
			// waits for the query and the status update.
			var ids = await Task.Factory.StartNew(async () =>
			{
				var parentId = sectionId.GetValueOrDefault();
				var channels = await programmeQuery.GetChannelsWithFidasId();

				// With a section, channels of that section and of its direct subsections are kept.
				if (sectionId != default)
					channels = channels.Where(ch => ch.Section.Id == parentId || ch.Section.Parent?.Id == parentId);

				var ids = channels.Select(c => c.FidasId).ToArray();

				backgroundTask.State = BackgroundTaskState.Downloading;
				backgroundTask.UpdatedAt = DateTime.UtcNow;
				await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);

				return ids;
			});

			var aggregatedDictionary = new ConcurrentDictionary<string, Programme[]>();

			try
			{
				// For example, 250 IDs with a batch size of 100 give requests of 100, 100 and 50.
				var splitIds = ids.Result.Batch((int)Settings.RequiredProgrammesIds);

				foreach (var chunk in splitIds)
				{
					// Cancellation is checked only between batches; the request itself gets no
					// token.
					if (token.IsCancellationRequested)
						throw new OperationCanceledException();

					var result = await restService.GetProgrammes(chunk, Settings.Days);

					if (result.IsFailure)
						throw new Exception($"{result.Error.Code} - {result.Error.Message}");

					count += result.Result.Values.Aggregate(0, (total, p) => total + p.Length);
					// A key returned again by a later batch replaces the earlier entry.
					result.Result.ForEach(x => aggregatedDictionary[x.Key] = x.Value);
				}
			}
			catch (Exception e)
			{
				// Nothing is written to stored programmes when a download fails; the task is only
				// marked Errored.
				logger.LogError(e, "Error while updating programmes");
                backgroundTask.State = BackgroundTaskState.Errored;
                backgroundTask.Errored = true;

                await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);

                BackgroundTaskState = BackgroundTaskState.Idle;
                semaphoreSlim.Release();
                return;
			}

			backgroundTask.State = BackgroundTaskState.Updating;
			await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);

			try
			{
				var aggregated = aggregatedDictionary.SelectMany(x => x.Value);

				if (Settings.ClearEpgCache)
					await programmeCommand.RemoveProgrammes(Array.Empty<Programme>());

				await programmeCommand.CreateProgrammes(aggregated);

				logger.LogInformation($"{count} Programmes inserted in {DateTime.Now.Subtract(before).TotalSeconds}s");

				if (sectionId != default)
					MvxMessenger.Publish(new EpgChangedMessage(sectionId.Value)
					{
						Success = true
					});
				else
					MvxMessenger.Publish(new EpgChangedMessage(this)
					{
						Success = true
					});

				// Set only after insertion succeeded, so a failed run is retried on the next tick.
				Settings.LastFidasEpgUpdateTime = DateTime.UtcNow;
			}
			catch (Exception e)
			{
				logger.LogError(e, "Error while updating programmes");
                backgroundTask.State = BackgroundTaskState.Errored;
                backgroundTask.Errored = true;

                await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);

                BackgroundTaskState = BackgroundTaskState.Idle;
                semaphoreSlim.Release();
                return;
            }

			backgroundTask.State = BackgroundTaskState.Completed;
			backgroundTask.Errored = false;
			await backgroundTaskCommand.UpdateBackgroundTask(backgroundTask);

			semaphoreSlim.Release();
			BackgroundTaskState = BackgroundTaskState.Completed;
		}

	}
}
