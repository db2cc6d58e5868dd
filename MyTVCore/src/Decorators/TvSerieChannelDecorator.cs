/*
 * Enriches a series channel with metadata from the backend. LoadIfNeededAsync starts LoadAsync
 * without waiting; it parses the channel's name into title, year, season and episode, asks the
 * rest service for the show's info and then its poster, and stores the info through MovieInfo,
 * whose setter derives the poster, backdrop and title. IsLoading is set for the whole load and
 * LoadCompleted fires at its end; CancelLoadingIfNeeded cancels the current token, whose callback
 * clears IsLoading and raises LoadCompleted at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Components;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;
using MyTV.DataModel.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using Microsoft.Extensions.Logging;

namespace MyTV.Core.Decorators
{
	public class TvSerieChannelDecorator : BaseChannelDecorator, ILoadableEntity
	{
		private readonly IMyTVRestService restService;
		private readonly IChannelCommand channelCommand;
		private readonly IBackgroundDownloadManager downloadManager;
		private readonly IDownloadItemQuery downloadItemQuery;
		private readonly INameParser nameParser;
		private readonly ILogger<TvSerieChannelDecorator> logger;
		/// <summary>
		/// Backing delegate for LoadCompleted, so LoadAsync can raise the event itself.
		/// </summary>
		private EventHandler loadCompleted;

		public event EventHandler LoadCompleted
		{
			add => loadCompleted += value;
			remove => loadCompleted -= value;
		}

		private TvShowInfo movieInfo;
		public TvShowInfo MovieInfo
		{
			get => movieInfo;
			// Null is stored but derives nothing, so poster, backdrop and title keep their earlier
			// values. Only a non-empty string array gives a backdrop, its first entry:
			// {"a.jpg","b.jpg"} gives "a.jpg" and HasBackdropUrl true, an empty array gives null
			// and false. Title falls back to the channel's Name when the info has none.
			set
			{
				movieInfo = value;

				if (movieInfo is null)
					return;

				PosterUrl = movieInfo?.ImageUrls?.FirstOrDefault();
				HasPoster = !string.IsNullOrWhiteSpace(PosterUrl);

				BackdropUrl = movieInfo?.BackdropUrls is string[] backdrop && backdrop.Length > 0
					? backdrop[0]
					: null;
				HasBackdropUrl = !string.IsNullOrWhiteSpace(BackdropUrl);

				BackdropRawUrl = BackdropUrl;

				Title = movieInfo?.Name ?? Name;
			}
		}

		private bool isSelected;
		public bool IsSelected
		{
			set => isSelected = value;
		}

		/// <summary>
		/// The episodes of the serie, in their order.
		/// </summary>
		public List<TvSerieChannelEpisodeDecorator> Episodes { get; set; } = new List<TvSerieChannelEpisodeDecorator>();

		public bool HasPoster { get; private set; }
		public bool HasBackdropUrl { get; private set; }

		public string Title { get; private set; }
		public string PosterUrl { get; private set; }
		public string BackdropUrl { get; private set; }
		public string BackdropRawUrl { get; private set; }

		private bool isLoading;
		public bool IsLoading
		{
			get => isLoading;
			private set => SetProperty(ref isLoading, value);
		}

		public TvSerieChannelDecorator(
			IMyTVRestService restService,
			IChannelCommand channelCommand,
			IBackgroundDownloadManager downloadManager,
			IDownloadItemQuery downloadItemQuery,
			INameParser nameParser,
			ILogger<TvSerieChannelDecorator> logger)
		{
			this.restService = restService;
			this.channelCommand = channelCommand;
			this.downloadManager = downloadManager;
			this.downloadItemQuery = downloadItemQuery;
			this.nameParser = nameParser;
			this.logger = logger;
		}

		/// <summary>
		/// Each load replaces this source, so cancelling acts on the latest load only.
		/// </summary>
		CancellationTokenSource cancellationTokenSource;
		public void LoadIfNeededAsync()
		{
			LoadAsync();
		}

		public void CancelLoadingIfNeeded() => cancellationTokenSource?.Cancel();

		async void LoadAsync()
		{
			// Without a stored channel id and section id nothing loads, IsLoading stays unchanged
			// and LoadCompleted is not raised.
			if (Channel?.Id == null || Channel.SectionId == null)
				return;

			if (IsDisposed)
				return;

			IsLoading = true;
			cancellationTokenSource = new CancellationTokenSource();
			// Registered to run on the synchronization context captured here.
			cancellationTokenSource.Token.Register(() =>
			{
				logger.LogTrace("Cancelling load of tv serie ({Name}, {Url})...", Name, Url);
				IsLoading = false;
				loadCompleted?.Invoke(this, EventArgs.Empty);
			}, true);

			try
			{
				RestResult<TvShowInfo, Error> tvShowInfoResult = default;

				// The backend looks the show up by the title, year and season of the channel's
				// name.
				var name = nameParser.Parse(Name);
				// A year such as "2019" becomes 2019; a missing or non-numeric year becomes null.
				int? year = int.TryParse(name.Year, out var parsedYear) ? parsedYear : null;

				tvShowInfoResult = await restService.GetTvShowInfoAsync(name.Title, cancellationTokenSource.Token, name.Episode, name.Season, year);

				// Go on when the backend knows the show.
				if (tvShowInfoResult?.IsValid is true)
				{
					if (IsDisposed)
						return;

					MovieInfo = tvShowInfoResult.Result;
				}

				// A show the backend does not know is titled by the name parsed from its channel's.
				if (MovieInfo is null)
				{
					// The finally block still runs on this return, ending the load.
					Title = name.Title;
					return;
				}

				// The backend hands the poster's full address.
				var posterResult = await restService.GetTvShowPosterAsync(name.Title, cancellationTokenSource.Token, name.Episode, name.Season, year);
				// A valid poster replaces the one MovieInfo took from the info's image list.
				if (posterResult.IsValid)
				{
					PosterUrl = posterResult.Result.ToString();
					HasPoster = true;
				}

				if (IsDisposed)
					return;

				logger.LogTrace("Tv serie ({Name}, {Url}) metadata loaded successfully", Name, Url);
			}
			catch (TaskCanceledException ex)
			{
				logger.LogWarning(ex, "Task for loading tv serie ({Name}, {Url}) cancelled", Name, Url);
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "Exception while loading video on demand metadata ({Name}, {Url})", Name, Url);
			}
			finally
			{
				logger.LogTrace("Finished loading tv serie ({Name}, {Url})", Name, Url);
				IsLoading = false;
				loadCompleted?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
