using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MoreLinq;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Plugin.Messenger;
using MyTV.Backend.Parser.Contracts;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Messages;
using MyTV.DataModel.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Settings;
using Xamarin.Essentials;

namespace MyTV.Core
{
	/// <summary>
	/// Turns a parsed playlist into stored sections and channels, and reports each outcome
	/// through a PlaylistCompletedMessage.
	/// </summary>
	public class PlaylistRetriever : IPlaylistRetriever
	{
		private readonly SemaphoreSlim semaphoreSlim;
		private readonly ILogger<PlaylistRetriever> logger;
		private readonly IPlaylistQuery playlistQuery;
		private readonly IPlaylistCommand playlistCommand;
		private readonly ISectionCommand sectionCommand;
		private readonly ISectionQuery sectionQuery;
		private readonly IMyTVRestService restService;
		private readonly IProgrammeUpdater programmeUpdater;
		private readonly IMvxMessenger messenger;
		private readonly IUserDialogs userDialogs;
		private readonly IMapper mapper;
		private readonly IMvxTextProvider resourceLoader;
		private readonly IM3UTypeResolver m3UTypeResolver;
		private readonly IM3UParserResolver m3UParserResolver;
		private readonly IChannelCommand channelCommand;
		private readonly ISerieParser serieParser;
		private readonly IChannelQuery channelQuery;
		private readonly ILockedItemCommand lockedItemCommand;
		private readonly ILockedItemQuery lockedItemQuery;
		private MvxSubscriptionToken playlistCompletedToken;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlaylistRetriever(ILogger<PlaylistRetriever> logger,
			IPlaylistQuery playlistQuery,
			IPlaylistCommand playlistCommand,
			ISectionCommand sectionCommand,
			IMyTVRestService restService,
			IProgrammeUpdater programmeUpdater,
			IMvxMessenger messenger,
			IUserDialogs userDialogs,
			IMapper mapper,
			IMvxTextProvider resourceLoader,
			IM3UTypeResolver m3UTypeResolver,
			IM3UParserResolver m3UParserResolver,
			IChannelCommand channelCommand,
			ISerieParser serieParser,
			IChannelQuery channelQuery,
			ILockedItemCommand lockedItemCommand,
			ILockedItemQuery lockedItemQuery,
			ISectionQuery sectionQuery)
		{
			this.logger = logger;
			this.playlistQuery = playlistQuery;
			this.playlistCommand = playlistCommand;
			this.sectionCommand = sectionCommand;
			this.restService = restService;
			this.programmeUpdater = programmeUpdater;
			this.messenger = messenger;
			this.userDialogs = userDialogs;
			this.mapper = mapper;
			this.resourceLoader = resourceLoader;
			this.m3UTypeResolver = m3UTypeResolver;
			this.m3UParserResolver = m3UParserResolver;
			this.channelCommand = channelCommand;
			this.serieParser = serieParser;
			this.channelQuery = channelQuery;
			this.lockedItemCommand = lockedItemCommand;
			this.lockedItemQuery = lockedItemQuery;
			this.sectionQuery = sectionQuery;

			// One permit, so fetching, storing and status checks of playlists run one at a time
			// within this instance.
			semaphoreSlim = new SemaphoreSlim(1, 1);

			ListenForEvents();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ListenForEvents()
			=> playlistCompletedToken = messenger.SubscribeOnMainThread<PlaylistCompletedMessage>(m =>
			{
				// Only a successful playlist restarts the hourly programme-guide schedule; a
				// failure leaves the current timer running.
				if (m.Success)
					programmeUpdater.Restart();
			});

		/// <summary>
		/// Async void, so callers can't await it: every error is handled here and reported by toast
		/// and message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private async void OnM3UParseCompleted(Playlist playlist, bool promptNotification)
		{
			var ticketId = playlist.TicketId;

			// Callers start this without awaiting while they may still hold the semaphore; it
			// continues once they release it.
			await semaphoreSlim.WaitAsync();

			try
			{
				// An invalid structure (no sections) stops here, before anything stored is deleted
				// or replaced; the finally block still releases.
				if (playlist.Sections == null)
				{
					userDialogs.Toast(resourceLoader.GetText("error_playlist_not_valid"));
					return;
				}

				playlist.LastRetrieveDate = DateTime.UtcNow;
				// Episodes of series carry their season and episode, read from their names.
				playlist.Sections.SelectMany(s => s.Channels).Select(c => (Channel: c, Serie: serieParser.Parse(c.Name))).Where(p => p.Serie.Episode != -1)
					.ForEach(p => (p.Channel.Season, p.Channel.Episode) = (p.Serie.Season, p.Serie.Episode));

				// A reloaded playlist is deleted first, with its sections and channels, so the new
				// sections and playlist take their place.
				if (playlist.Id.HasValue)
					await playlistCommand.DeleteAsync(playlist.Id.Value, recursive: true);
				await sectionCommand.CreateSections(playlist.Sections);
				await playlistCommand.SaveAsync(playlist);
				var lockedItems = await lockedItemQuery.GetAllAsync();

				// Locked items are re-created, so they stay locked over the new playlist.
				foreach (var lockedItem in lockedItems)
				{
					await lockedItemCommand.SaveAsync(lockedItem);
				}

				userDialogs.HideLoading();

				// The success toast shows when requested, or when an earlier playlist ID was
				// stored, as on a refresh.
				if (promptNotification || Settings.Instance.LastKnownPlaylistId != null)
					userDialogs.Toast(resourceLoader.GetText("error_playlist_imported_reload"));

				// Stored only after every step above succeeded.
				Settings.Instance.LastKnownPlaylistId = playlist.Id.ToString();

				messenger.Publish(new PlaylistCompletedMessage(this)
				{
					Success = true,
					TicketId = ticketId
				});
			}
			catch (FileNotFoundException)
			{
				// A missing file is reported as a corrupted playlist, and LastRetrieveDate is
				// cleared so it doesn't show as updated.
				playlist.LastRetrieveDate = null;
				userDialogs.Toast(resourceLoader.GetText("error_playlist_not_valid"));

				messenger.Publish(new PlaylistCompletedMessage(this)
				{
					Success = false,
					TicketId = ticketId
				});
			}
			catch (Exception e)
			{
				playlist.LastRetrieveDate = null;
				logger.LogError(e, "Error while retrieving channels or sections from playlist status");
				userDialogs.Toast(resourceLoader.GetText("application_error"));

				messenger.Publish(new PlaylistCompletedMessage(this)
				{
					Success = false,
					TicketId = ticketId
				});
			}
			finally
			{
				semaphoreSlim.Release();
			}
		}

		/// <summary>
		/// ticketId tags the failure message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnM3UParseError(object s, string ticketId)
		{
			userDialogs.Toast(resourceLoader.GetText("error_playlist_not_valid"));
			messenger.Publish(new PlaylistCompletedMessage(this)
			{
				Success = false,
				TicketId = ticketId
			});
		}

		/// <summary>
		/// Writes the playlist's text to a new temporary .m3u file under AppDataDirectory/TempM3U
		/// and parses it with the parser of its M3U type; null when the text is no M3U playlist.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private async Task<IList<Section>> ParseAsync(string content, CancellationToken token)
		{
			// A new GUID per parse keeps each temporary file name distinct.
			var path = Path.Combine(FileSystem.AppDataDirectory, "TempM3U", Guid.NewGuid() + ".m3u");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			await File.WriteAllTextAsync(path, content ?? string.Empty, token);

			using (var stream = File.OpenRead(path))
			{
				if (!m3UTypeResolver.TryResolve(stream, out var m3UType))
					return null;

				return mapper.Map<IList<Section>>(await m3UParserResolver.Resolve(m3UType.Value).ParseAsync(stream, token));
			}
		}

		/// <summary>
		/// Downloads the playlist through the backend, parses it into a new temporary .m3u file
		/// under AppDataDirectory/TempM3U, then hands it to OnM3UParseCompleted. Any failure gives
		/// a toast and a failed message with no ticket ID.
		/// </summary>
		public async Task ImportAsync(Playlist playlist, bool showLoading, CancellationToken token = default)
		{
			if (showLoading)
				userDialogs.ShowLoading();

			try
			{
				await semaphoreSlim.WaitAsync();
				var m3uResult = await restService.DownloadPlaylistAsync(new Uri(playlist.M3UUrl), token);

				if (!m3uResult.IsValid)
				{
					OnM3UParseCompleted(playlist, true);
					return;
				}

				var parserResult = await ParseAsync(m3uResult.Result, token);

				if (parserResult == null)
					throw new Exception("Invalid M3u has been provided");

				playlist.LastModifiedDate = DateTime.UtcNow;
				playlist.Sections = parserResult;

				// Not awaited; the handler waits for this method's semaphore release before
				// storing anything.
				OnM3UParseCompleted(playlist, false);

				return;
			}
			catch (Exception e)
			{
				logger.LogError(e, "Error while parsing playlist content");
				userDialogs.Toast(resourceLoader.GetText("error_playlist_not_valid"));

				playlist.LastRetrieveDate = null;
				messenger.Publish(new PlaylistCompletedMessage(this)
				{
					Success = false
				});
			}
			finally
			{
				semaphoreSlim.Release();
				userDialogs.HideLoading();
			}

			playlist.LastRetrieveDate = null;
		}

		/// <summary>
		/// Checks the ticket's status and takes one of three paths: invalid URL, fully loaded
		/// (store it, then download and parse it), or still loading.
		/// </summary>
		public async Task RetrieveAsync(string ticketId, CancellationToken token = default, string password = null, string name = null)
		{
			await semaphoreSlim.WaitAsync();

			try
			{
				var result = await restService.RetrievePlaylistAsync(new Playlist { TicketId = ticketId, Password = password }, token);
				if (!result.IsValid || result.Result == null)
					throw new Exception("Invalid status endpoint: Server error");
				else
				{
					var playlist = result.Result;
					playlist.TicketId = ticketId;
					// The playlist keeps the name the user gave it, the backend's when none was typed.
					playlist.Name = name ?? playlist.Name;

					// Setting LastRetrieveDate marks the invalid playlist as finished rather than
					// pending.
					if (string.IsNullOrEmpty(playlist.M3UUrl))
					{
						playlist.LastRetrieveDate = DateTime.UtcNow;
						userDialogs.Toast(resourceLoader.GetText("error_playlist_url"));
					}
					else if (playlist.Sections != null)
					{
						await playlistCommand.SaveAsync(playlist, token, false);

						userDialogs.Toast(resourceLoader.GetText("error_playlist_imported_reload"));
						Settings.Instance.LastKnownPlaylistId = playlist.Id.ToString();

						// beforeNotify downloads and parses into the playlist; a failed download
						// clears its sections, so the completion handler stops with the
						// invalid-structure toast.
						Func<Playlist, Task> beforeNotify = async p =>
							{
								var m3uResult = await restService.DownloadPlaylistAsync(new Uri(playlist.M3UUrl), ticketId, password, token);

								if (!m3uResult.IsValid)
								{
									p.Sections = null;
								}
								else
								{
									var sections = await ParseAsync(m3uResult.Result, token);

									if (sections == null)
										throw new Exception("Invalid M3u has been provided");

									p.Sections = sections;
								}
							};

						try
						{
							await beforeNotify(playlist);
							OnM3UParseCompleted(playlist, true);
						}
						catch (Exception e)
						{
							logger.LogError(e, "Error while parsing shared playlist content");
							OnM3UParseError(this, ticketId);
						}
                    }
					else
					{
						// Not loaded yet: report failure for now and forget the earlier playlist ID.
						messenger.Publish(new PlaylistCompletedMessage(this)
						{
							Success = false
						});

						Settings.Instance.LastKnownPlaylistId = null;
					}
				}
			}
			catch (Exception e)
			{
				logger.LogError(e, "Error while connecting to server");
				userDialogs.Toast(resourceLoader.GetText("error_playlist_pwd_empty_or_too_short"));
				messenger.Publish(new PlaylistCompletedMessage(this)
				{
					Success = false
				});
			}
			finally
			{
				semaphoreSlim.Release();
			}
		}

		/// <summary>
		/// Downloads and stores a stored playlist again, in place of its sections and channels.
		/// The playlist shows as reloading until the new content is stored; the loading overlay
		/// shows only when errors are to be prompted, as for a reload the user asked for.
		/// </summary>
		public async Task ReloadAsync(Playlist playlist, bool promptErrors, CancellationToken token = default)
		{
			await playlistCommand.UpdatePlaylistProcessingStateAsync(playlist.Id.Value, PlaylistProcessingState.Reloading, token);
			playlist.PlaylistProcessingState = PlaylistProcessingState.None;
			await ImportAsync(playlist, promptErrors, token);
		}
	}
}
