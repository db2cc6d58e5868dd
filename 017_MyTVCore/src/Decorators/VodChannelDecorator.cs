using System;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Components;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MelviTra.ServiceModel.Core.Events;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Contracts;
using Microsoft.Extensions.Logging;

namespace MyTV.Core.Decorators
{
	/// <summary>
	/// Decorator for a video-on-demand channel: loads metadata with retries, then attaches the
	/// stored download item for its Url.
	/// </summary>
	public class VodChannelDecorator : BaseChannelDecorator, ILoadableEntity, IDownloadItemDecorator, ILockable
	{
		private IDisposable downloadStatusChangedSubscription;
		private IDisposable progressChangedSubscription;
		private readonly IMyTVRestService restService;
		private readonly IChannelCommand channelCommand;
		private readonly IBackgroundDownloadManager downloadManager;
		private readonly IDownloadItemQuery downloadItemQuery;
		private readonly ISectionQuery sectionQuery;
		private readonly ILogger<VodChannelDecorator> logger;
		private EventHandler loadCompleted;

		public string EntityUrn { get; }

		public event EventHandler LoadCompleted
		{
			add => loadCompleted += value;
			remove => loadCompleted -= value;
		}

		private MovieInfo movieInfo;

		public MovieInfo MovieInfo
		{
			get => movieInfo;
			set
			{
				movieInfo = value;

				if (movieInfo is null)
					return;

				PosterUrl = movieInfo?.Info?.MoviePic;
				HasPoster = !string.IsNullOrWhiteSpace(PosterUrl);

				BackdropUrl = movieInfo?.Info?.Backdrops is string[] backdrop && backdrop.Length > 0
					? backdrop[0]
					: null;
				HasBackdropUrl = !string.IsNullOrWhiteSpace(BackdropUrl);

				BackdropRawUrl = BackdropUrl;

				Title = movieInfo?.Info?.Name ?? Name;
			}
		}

		private Section section = null;
		public Section Section
		{
			set => section = value;
		}

		private bool isSelected;
		public bool IsSelected
		{
			set => isSelected = value;
		}

		private DownloadItem downloadItem;
		public DownloadItem DownloadItem
		{
			get => downloadItem;
			// DownloadStatus and CurrentProgress are reset from the new item; null clears both.
			set
			{
				downloadItem = value;
				DownloadStatus = downloadItem?.Status;
				CurrentProgress = downloadItem?.CreateDownloadProgress(0);
			}
		}

		public DownloadProgress CurrentProgress { get; private set; }

		public bool HasPoster { get; private set; }
		public bool HasBackdropUrl { get; private set; }

		public string Title { get; private set; }
		public string PosterUrl { get; private set; }
		public string BackdropUrl { get; private set; }
		public string BackdropRawUrl { get; private set; }

		public DownloadStatus? DownloadStatus { get; private set; }

		private double downloadProgress;
		public double DownloadProgress
		{
			get => downloadProgress;
			private set
			{
				downloadProgress = value;

				// A progress of -1 also notifies DownloadStatus listeners; any other value only
				// refreshes the text progress.
				if (value == -1)
					NotifyPropertyChanges(nameof(DownloadStatus), nameof(DownloadTextProgress));
				else
					NotifyPropertyChanges(nameof(DownloadTextProgress));
			}
		}

		private bool isLoading;
		public bool IsLoading
		{
			get => isLoading;
			private set => SetProperty(ref isLoading, value);
		}

		public VodChannelDecorator(
			IMyTVRestService restService,
			IChannelCommand channelCommand,
			IBackgroundDownloadManager downloadManager,
			IDownloadItemQuery downloadItemQuery,
			ISectionQuery sectionQuery,
			ILogger<VodChannelDecorator> logger)
			: base(downloadManager)
		{
			this.restService = restService;
			this.channelCommand = channelCommand;
			this.downloadManager = downloadManager;
			this.downloadItemQuery = downloadItemQuery;
			this.sectionQuery = sectionQuery;
			this.logger = logger;
		}

		CancellationTokenSource cancellationTokenSource;
		public void LoadIfNeededAsync()
		{
			LoadAsync();
		}

		public void CancelLoadingIfNeeded() => cancellationTokenSource?.Cancel();

		/// <summary>
		/// Calls on subscriptions that were never made do nothing.
		/// </summary>
		public void UnsubscribeFromProgress()
		{
			downloadStatusChangedSubscription?.Dispose();
			progressChangedSubscription?.Dispose();
		}

		private void DownloadStatusChangedEvent(object sender, DownloadStatus downloadStatus)
		{
		}

		private void DownloadProgressChanged(object sender, StreamProgress streamProgress)
		{
			// A missing progress value is reported as 0.
			DownloadProgress = streamProgress.Progress.GetValueOrDefault(0);
		}

		async void LoadAsync()
		{
			if (LoggedUser == null || ChannelId == default || SectionId == default)
				return;

			if (IsDisposed)
				return;

			IsLoading = true;
			cancellationTokenSource = new CancellationTokenSource();
			cancellationTokenSource.Token.Register(() =>
			{
				logger.LogTrace("Cancelling load of vod ({Name}, {Url})...", Name, Url);
				IsLoading = false;
				loadCompleted?.Invoke(this, EventArgs.Empty);
			}, true);

			// This caps the endpoint requests at five. For example, three invalid results and then
			// a valid one make four calls and end the loop.
			int MAX_RETRIES = 5;

			try
			{
				// The download item lookup starts before the endpoint requests, so the two
				// overlap; it is awaited only once metadata is set.
				var downloadItemTask = downloadItemQuery.GetByUrlAsync(Url);
				int retry = 0;

				RestResult<Uri, Error> uriResult = default;
				Channel channel = default;

				for (; retry < MAX_RETRIES && !(uriResult?.IsValid ?? false); retry++)
				{
					if (IsDisposed)
						return;

					uriResult = await restService.GetVodSeriesInfoEndpointAsync(LoggedUser.CurrentPlaylist, LoggedUser.AuthenticationInfo, SectionId, ChannelId, true, cancellationTokenSource.Token);
				}

				// Go on when the endpoint is valid, or, if it is not, when a channelCommand can
				// fetch the metadata instead.
				if (uriResult?.IsValid is true || ((uriResult is null || !uriResult.IsValid) && channelCommand != default))
				{
					if (IsDisposed)
						return;

					if (uriResult is null || !uriResult.IsValid)
						channel = await channelCommand.UpsertMetadata(ChannelId, cancellationToken:cancellationTokenSource.Token);

					if (IsDisposed)
						return;

					// Metadata from the upserted channel wins; otherwise it is read from the
					// endpoint URI.
					MovieInfo = channel?.MovieInfo ?? restService.GetVodSeriesInfo(new(uriResult.Value, false));
				}

				// Without metadata no download item is attached, but the finally block still
				// raises LoadCompleted.
				if (MovieInfo is null)
					return;

				if (IsDisposed)
					return;

				DownloadItem = await downloadItemTask;

				if (IsDisposed)
					return;

				logger.LogTrace("Vod ({Name}, {Url}) metadata loaded successfully", Name, Url);
			}
			catch (TaskCanceledException ex)
			{
				logger.LogWarning(ex, "Task for loading vod ({Name}, {Url}) cancelled", Name, Url);
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "Exception while loading video on demand metadata ({Name}, {Url})", Name, Url);
			}
			finally
			{
				logger.LogTrace("Finished loading vod ({Name}, {Url})", Name, Url);
				IsLoading = false;
				loadCompleted?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
