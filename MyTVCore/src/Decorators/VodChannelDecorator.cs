/*
 * Enriches a video-on-demand channel with film metadata and its download state. LoadIfNeededAsync
 * starts LoadAsync without waiting; it begins looking up download items by the channel's Url, asks
 * the backend for the film's info up to five times, falls back to metadata stored under EntityUrn,
 * fetches the poster, and finally attaches the first download item found. MovieInfo's setter
 * derives poster, backdrop and title, DownloadItem's setter derives status and progress, and
 * DownloadProgress raises change notifications for the text shown. IsLoading covers the load,
 * LoadCompleted fires at its end, and CancelLoadingIfNeeded cancels the current token.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Components;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Backend.Parser.Contracts;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Contracts;
using Microsoft.Extensions.Logging;

namespace MyTV.Core.Decorators
{
	public class VodChannelDecorator : BaseChannelDecorator, ILoadableEntity, IDownloadItemDecorator, ILockable
	{
		/// <summary>
		/// Both subscriptions are disposed by UnsubscribeFromProgress; either may be null.
		/// </summary>
		private IDisposable downloadStatusChangedSubscription;
		private IDisposable progressChangedSubscription;
		private readonly IMyTVRestService restService;
		private readonly IChannelCommand channelCommand;
		private readonly IBackgroundDownloadManager downloadManager;
		private readonly IDownloadItemQuery downloadItemQuery;
		private readonly ISectionQuery sectionQuery;
		private readonly IMovieInfoQuery movieInfoQuery;
		private readonly INameParser nameParser;
		private readonly ILogger<VodChannelDecorator> logger;
		private EventHandler loadCompleted;

		/// <summary>
		/// A title is known by its stored channel's id, as its recent is.
		/// </summary>
		public string EntityUrn => Channel?.Id?.ToString();

		public event EventHandler LoadCompleted
		{
			add => loadCompleted += value;
			remove => loadCompleted -= value;
		}

		private MovieInfo movieInfo;

		public MovieInfo MovieInfo
		{
			get => movieInfo;
			// Null is stored but derives nothing, leaving earlier poster, backdrop and title. The
			// backdrop is the first entry of a non-empty collection, else null; Title falls back
			// to the channel's Name.
			set
			{
				movieInfo = value;

				if (movieInfo is null)
					return;

				PosterUrl = movieInfo?.ImageUrls?.FirstOrDefault();
				HasPoster = !string.IsNullOrWhiteSpace(PosterUrl);

				BackdropUrl = movieInfo?.BackdropUrls is { Count: > 0 } backdrop
					? backdrop[0]
					: null;
				HasBackdropUrl = !string.IsNullOrWhiteSpace(BackdropUrl);

				BackdropRawUrl = BackdropUrl;

				Title = movieInfo?.Title ?? Name;
			}
		}

		private Section section = null;
		public Section Section
		{
			get => section;
			set => section = value;
		}

		private bool isSelected;
		public bool IsSelected
		{
			get => isSelected;
			set => isSelected = value;
		}

		private DownloadItem downloadItem;
		public DownloadItem DownloadItem
		{
			get => downloadItem;
			// Example: an item with Id 7 gives its state's status and a fresh progress whose
			// ReferenceId is 7; null clears both.
			set
			{
				downloadItem = value;
				DownloadStatus = downloadItem?.State.Status;
				CurrentProgress = downloadItem == null ? null : new DownloadProgress { ReferenceId = downloadItem.Id };
			}
		}

		public DownloadProgress CurrentProgress { get; private set; }

		public bool HasPoster { get; private set; }
		public bool HasBackdropUrl { get; private set; }

		public string Title { get; private set; }
		public string PosterUrl { get; private set; }
		public string BackdropUrl { get; private set; }
		public string BackdropRawUrl { get; private set; }

		public DownloadStatus? DownloadStatus { get; set; }

		private double downloadProgress;
		public double DownloadProgress
		{
			get => downloadProgress;
			// Every value raises a change for DownloadTextProgress, and -1 also raises one for
			// DownloadStatus. P0 shows 0.42 as 42 percent in the current culture's format.
			private set
			{
				downloadProgress = value;

				if (value == -1)
				{
					RaisePropertyChanged(nameof(DownloadStatus));
					RaisePropertyChanged(nameof(DownloadTextProgress));
				}
				else
					RaisePropertyChanged(nameof(DownloadTextProgress));
			}
		}

		/// <summary>
		/// The share of the film downloaded, as a percentage.
		/// </summary>
		public string DownloadTextProgress => downloadProgress.ToString("P0");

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
			IMovieInfoQuery movieInfoQuery,
			INameParser nameParser,
			ILogger<VodChannelDecorator> logger)
		{
			this.restService = restService;
			this.channelCommand = channelCommand;
			this.downloadManager = downloadManager;
			this.downloadItemQuery = downloadItemQuery;
			this.sectionQuery = sectionQuery;
			this.movieInfoQuery = movieInfoQuery;
			this.nameParser = nameParser;
			this.logger = logger;
		}

		/// <summary>
		/// Replaced on each load, so CancelLoadingIfNeeded acts on the latest load only.
		/// </summary>
		CancellationTokenSource cancellationTokenSource;
		public void LoadIfNeededAsync()
		{
			LoadAsync();
		}

		public void CancelLoadingIfNeeded() => cancellationTokenSource?.Cancel();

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
			// Progress comes straight from the stream's value, which DownloadTextProgress renders
			// as a percentage.
			DownloadProgress = streamProgress.Progress;
		}

		async void LoadAsync()
		{
			if (Channel?.Id == null || Channel.SectionId == null)
				return;

			if (IsDisposed)
				return;

			IsLoading = true;
			cancellationTokenSource = new CancellationTokenSource();
			// Runs on the context captured here as soon as cancellation is requested, ending the
			// load without waiting for the pending call.
			cancellationTokenSource.Token.Register(() =>
			{
				logger.LogTrace("Cancelling load of vod ({Name}, {Url})...", Name, Url);
				IsLoading = false;
				loadCompleted?.Invoke(this, EventArgs.Empty);
			}, true);

			int MAX_RETRIES = 5;

			try
			{
				// Started before the metadata requests and awaited only at the end, so the lookup
				// runs alongside them.
				var downloadItemTask = downloadItemQuery.GetByUrlAsync(Url);
				int retry = 0;

				RestResult<MovieInfo, Error> movieInfoResult = default;
				MovieInfo storedMovieInfo = default;

				// The backend looks the film up by the title and year of the channel's name.
				var name = nameParser.Parse(Name);
				// A year such as "2019" becomes 2019; anything unparsable becomes null, and no
				// season or episode is sent.
				int? year = int.TryParse(name.Year, out var parsedYear) ? parsedYear : null;

				// Stops at the first valid result or after five calls, with no delay between them:
				// an invalid then a valid result makes two calls.
				for (; retry < MAX_RETRIES && !(movieInfoResult?.IsValid ?? false); retry++)
				{
					if (IsDisposed)
						return;

					movieInfoResult = await restService.GetMovieInfoAsync(name.Title, cancellationTokenSource.Token, year: year);
				}

				// Go on when the backend knows the film, or, if it does not, when a movieInfoQuery
				// can read the stored metadata instead.
				if (movieInfoResult?.IsValid is true || ((movieInfoResult is null || !movieInfoResult.IsValid) && movieInfoQuery != default))
				{
					if (IsDisposed)
						return;

					if (movieInfoResult is null || !movieInfoResult.IsValid)
						storedMovieInfo = await movieInfoQuery.GetWithEntityUrnAsync(EntityUrn, cancellationTokenSource.Token);

					if (IsDisposed)
						return;

					// The stored metadata wins; otherwise the backend's is used.
					MovieInfo = storedMovieInfo ?? movieInfoResult.Result;
				}

				// Without metadata the load ends here, before the poster and before any download
				// item is attached.
				if (MovieInfo is null)
					return;

				if (IsDisposed)
					return;

				// The backend hands the poster's full address.
				var posterResult = await restService.GetMoviePosterAsync(name.Title, cancellationTokenSource.Token, year: year);
				if (posterResult.IsValid)
				{
					PosterUrl = posterResult.Result.ToString();
					HasPoster = true;
				}

				// No matching item gives null, which clears DownloadStatus and CurrentProgress.
				DownloadItem = (await downloadItemTask).FirstOrDefault();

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
