using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MelviTra.Contracts.Core.NotificationService;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MoreLinq;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Plugin.Messenger;
using MyTV.Backend.Parser.Contracts;
using MyTV.ConfigurationService.Contracts;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Messages;
using MyTV.DataModel.Contracts;
using MyTV.NotificationService.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Xamarin.Essentials;

namespace MyTV.Core
{
	/// <summary>
	/// Turns a parsed playlist into stored sections, channels and locked-item state, and reports
	/// each outcome through a PlaylistCompletedMessage.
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
		private readonly INotificationService notificationService;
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

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlaylistRetriever(ILogger<PlaylistRetriever> logger,
			IPlaylistQuery playlistQuery,
			IPlaylistCommand playlistCommand,
			ISectionCommand sectionCommand,
			IMyTVRestService restService,
			IProgrammeUpdater programmeUpdater,
			INotificationService notificationService,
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
			this.notificationService = notificationService;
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
			=> MvxMessenger.SubscribeOnMainThread<PlaylistCompletedMessage>(m =>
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
		private async void OnM3UParseCompleted(string ticketId, bool promptNotification)
		{
			var playlist = await notificationService.Dequeue<Playlist>(ConfigurationService.Notifications.TopicNameM3U8,
				ConfigurationService.Notifications.M3U8ParseTask,
				ticketId);

			// Dequeued before taking the semaphore, because callers start this without awaiting
			// while they may still hold it; it continues once they release it.
			await semaphoreSlim.WaitAsync();

			try
			{
				// An invalid structure stops here, before anything stored is deleted or replaced;
				// the finally block still releases and removes the notification.
				if (!playlist.M3U8Structure.Validated)
				{
					userDialogs.Toast(M3U8ListenerSelector.M3U8InvalidStructure);
					return;
				}

				playlist.EndUpdatedTime = DateTime.UtcNow;
				// Channels of a fresh playlist start with no recording in progress.
				playlist.M3U8Structure.Sections.SelectMany(s => s.Channels).ForEach(c => c.RecordStatus = RecordStatus.Idle);
				Playlist deletedPlaylist;

				// The deleted playlist is kept so its references are removed only after the new
				// sections and playlist exist; orphaned sections are cleaned up after that.
				deletedPlaylist = await playlistCommand.DeletePlaylist();
				await sectionCommand.CreateSections(playlist.M3U8Structure.Sections);
				await playlistCommand.CreatePlaylist(playlist);
				await playlistQuery.RemoveReferences(deletedPlaylist);
				sectionQuery.CleanUpOrphanSections();
				channelQuery.ResellectItems(playlist.M3U8Structure.Sections.SelectMany(s => s.Channels).ToList());
				serieParser.ParseSeries(playlist.M3U8Structure.Sections.SelectMany(s => s.Channels).ToList());
				var lockedItems = await lockedItemQuery.GetLockedItems();

				// Locked items are re-created with LockedAt reset, and a locked item's state is
				// copied onto every channel of its section in the new playlist.
				foreach (var lockedItem in lockedItems)
				{
					lockedItem.LockedAt = default;
					await lockedItemCommand.CreateLockedItem(lockedItem);

					if (lockedItem.IsLocked)
					{
						var section = await sectionCommand.GetSection(lockedItem.SectionId);
						var channels = await channelQuery.GetChannels(section.ChannelIds);
						channels.ForEach(c => c.IsLocked = lockedItem.IsLocked);

						await channelCommand.UpdateChannels(channels.ToArray());
					}
				}

				userDialogs.HideLoading();

				// The success toast shows when requested, or when an earlier playlist ID was
				// stored, as on a refresh.
				if (promptNotification || Settings.LastKnownPlaylistId.Exists)
					userDialogs.Toast(M3U8ListenerSelector.PlaylistSuccessfullyCompleted);

				// Stored only after every step above succeeded.
				Settings.LastKnownPlaylistId.Set(playlist.Id.ToString());

				MvxMessenger.PublishOnMainThread(new PlaylistCompletedMessage(this)
				{
					Success = true,
					TicketId = ticketId
				});
			}
			catch (FileNotFoundException)
			{
				// A missing file is reported as a corrupted playlist, and EndUpdatedTime is
				// cleared so it doesn't show as updated.
				playlist.EndUpdatedTime = null;
				userDialogs.Toast(M3U8ListenerSelector.PlaylistCorruptedText);

				MvxMessenger.PublishOnMainThread(new PlaylistCompletedMessage(this)
				{
					Success = false,
					TicketId = ticketId
				});
			}
			catch (Exception e)
			{
				playlist.EndUpdatedTime = null;
				logger.LogError(e, "Error while retrieving channels or sections from playlist status");
				userDialogs.Toast(M3U8ListenerSelector.UnknownError);

				MvxMessenger.PublishOnMainThread(new PlaylistCompletedMessage(this)
				{
					Success = false,
					TicketId = ticketId
				});
			}
			finally
			{
				// The notification for this ticket is removed whether or not the import worked.
				semaphoreSlim.Release();
				await notificationService.Remove(ConfigurationService.Notifications.TopicNameM3U8, ticketId);
			}
		}

		/// <summary>
		/// e carries the ticket ID, used both to drop the notification and to tag the failure
		/// message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnM3UParseError(object s, string e)
		{
			userDialogs.Toast(M3U8ListenerSelector.PlaylistParseFailed);
			notificationService.Remove(ConfigurationService.Notifications.TopicNameM3U8, e);
			MvxMessenger.PublishOnMainThread(new PlaylistCompletedMessage(this)
			{
				Success = false,
				TicketId = e
			});
		}

		/// <summary>
		/// Same as a parse error but on the streaming topic, and without a toast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPlaylistStatusError(object s, string e)
		{
			notificationService.Remove(ConfigurationService.Notifications.TopicNameStreaming, e);
			MvxMessenger.PublishOnMainThread(new PlaylistCompletedMessage(this)
			{
				Success = false,
				TicketId = e
			});
		}
	
		/// <summary>
		/// Downloads the playlist through the backend, parses it into a new temporary .m3u file
		/// under AppDataDirectory/TempM3U, then hands it to OnM3UParseCompleted. Any failure gives
		/// a toast and a failed message with no ticket ID.
		/// </summary>
		public async Task RetrievePlaylist(Playlist playlist, CancellationToken token, bool showLoading)
		{
			if (showLoading)
				userDialogs.ShowLoading();

			try
			{
				await semaphoreSlim.WaitAsync();
				var m3uResult = await restService.Get<string>(ConfigurationService.RestService.GetPlaylistFromUrlEndpoint(playlist.Url),
					AppState.Security.SecretKey,
					AppState.Security.SecretKey,
					token: token);

				if (m3uResult.IsInvalid)
				{
					OnM3UParseCompleted(m3uResult.TicketId, true);
					return;
				}

				// A new GUID per parse keeps each temporary file name distinct.
				var path = Path.Combine(FileSystem.AppDataDirectory, "TempM3U", Guid.NewGuid() + ".m3u");
				var parserResult = await m3UParserResolver.ResolvePlaylistParser(playlist.M3UType)
					.Parse(playlist, path);

				if (!parserResult.IsValid)
					throw new Exception("Invalid M3u has been provided");

				playlist.CreatedAt = DateTime.UtcNow;
				playlist.M3U8Structure = parserResult.M3U8Structure;

				// Not awaited; the handler waits for this method's semaphore release before
				// storing anything.
				OnM3UParseCompleted(playlist.TicketId, false);

				return;
			}
			catch (Exception e)
			{
				logger.LogError(e, "Error while parsing playlist content");
				userDialogs.Toast(M3U8ListenerSelector.PlaylistParseFailed);

				playlist.EndUpdatedTime = null;
				MvxMessenger.PublishOnMainThread(new PlaylistCompletedMessage(this)
				{
					Success = false
				});
			}
			finally
			{
				semaphoreSlim.Release();
				userDialogs.HideLoading();
			}

			playlist.EndUpdatedTime = null;
		}

		/// <summary>
		/// Checks the ticket's status and takes one of three paths: invalid URL, fully loaded
		/// (store it, then parse in the background through the notification queue), or still
		/// loading (listen on the streaming topic).
		/// </summary>
		public async Task CreatePlaylist(string ticketId, string password, CancellationToken token)
		{
			await semaphoreSlim.WaitAsync();
			var result = await restService.Get<Playlist>(ConfigurationService.RestService.GetPlaylistStatusEndpoint(ticketId), password, password, token: token);

			try
			{
				if (result.IsFailure)
					throw new Exception("Invalid status endpoint: Server error");
				else
				{
					var playlist = result.Result;
					playlist.TicketId = ticketId;

					// Setting EndUpdatedTime marks the invalid playlist as finished rather than
					// pending.
					if (playlist.IsInvalid)
					{
						playlist.EndUpdatedTime = DateTime.UtcNow;
						userDialogs.Toast(M3U8ListenerSelector.InvalidUrl);
					}
					else if (playlist.AllFieldsLoaded)
					{
						playlist.M3UType = m3UTypeResolver.ResolveFromContent(playlist.M3UType);
						await playlistCommand.CreatePlaylist(playlist);

						userDialogs.Toast(M3U8ListenerSelector.PlaylistSuccessfullyCompleted);
						Settings.LastKnownPlaylistId.Set(playlist.Id.ToString());

						// Not awaited. beforeNotify downloads and parses into the dequeued
						// playlist; a failed download marks its structure unvalidated, so the
						// completion handler stops with the invalid-structure toast.
						notificationService.Dequeue<Playlist>(ConfigurationService.Notifications.TopicNameM3U8,
							ConfigurationService.Notifications.M3U8ParseTask,
							result.TicketId,
							true,
							beforeNotify: async p =>
							{
								var m3uResult = await restService.Get<string>(ConfigurationService.RestService
									.GetPlaylistFromUrlEndpoint(playlist.Url),
									AppState.Security.SecretKey,
									AppState.Security.SecretKey);

								if (m3uResult.IsInvalid || m3uResult.IsFailure)
								{
									p.M3U8Structure.Validated = false;
									OnM3UParseCompleted(m3uResult.TicketId, false);
								}
								else
								{
									var path = Path.Combine(FileSystem.AppDataDirectory, "TempM3U", Guid.NewGuid() + ".m3u");

									var m3u8 = await m3UParserResolver.ResolvePlaylistParser(playlist.M3UType)
										.Parse(playlist, path);

									if (!m3u8.IsValid)
										throw new Exception("Invalid M3u has been provided");

									p.M3U8Structure = m3u8.M3U8Structure;
								}
							},
							onComplete: p => OnM3UParseCompleted(result.TicketId, true),
							error: OnM3UParseError);
                    }
					else
					{
						// Not loaded yet: report failure for now, forget the earlier playlist ID,
						// and finish through OnM3UParseCompleted when the streaming topic reports
						// this ticket.
						MvxMessenger.PublishOnMainThread(new PlaylistCompletedMessage(this)
						{
							Success = false
						});

						Settings.LastKnownPlaylistId.Remove();
						notificationService.Listen<Playlist>(ConfigurationService.Notifications.TopicNameStreaming, result.TicketId, OnM3UParseCompleted, OnPlaylistStatusError);
					}
				}
			}
			catch (Exception e)
			{
				logger.LogError(e, "Error while connecting to server");
				userDialogs.Toast(M3U8ListenerSelector.InvalidUrl);
				MvxMessenger.PublishOnMainThread(new PlaylistCompletedMessage(this)
				{
					Success = false
				});
			}
			finally
			{
				semaphoreSlim.Release();
			}
		}
	}
}
