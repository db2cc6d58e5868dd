/*
 * Reacts to the recents data model and starts playback of a grouped channel's stream. The change
 * handler uses the same five-second filter on the event's timer text and, when it passes, starts a
 * background refresh if the newest recent has no viewed offset. DoMoreCommand searches for an HLS
 * stream matching the group's title and hands the first match to the shared player. When no stream
 * is set it falls back to a command built from the first recent, then starts the media player
 * script, showing errors in a popup and always removing a per-channel cache entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MelviTra.Contracts.Core;
using MelviTra.DataModel.Core;
using MelviTra.Player.Core;
using MelviTra.RestService.Core;
using MelviTra.ServiceDesk.Core;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;
using MelviTra.Contracts.Core.WeakEvents;
using MyTV.Core.Decorators;
using MyTV.Core.Messages;
using MyTV.DataModel;
using MyTV.RestService;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Settings;
using MvvmCross.Commands.WeakSubscription;
using MvvmCross.Plugin.Messenger.WeakSubscription;
using MelviTra.Player.Core.PlayerBuilder;
using MelviTra.ServiceModel.Core;
using MyTV.ServiceModel.Extensions;
using MyTV.ServiceModel.Request;
using MyTV.Backend.ServiceModel.Response.Domain;
using MyTV.Backend.Parser;
using MyTV.StreamHandling.Extraction.SeekableStream;
using MyTV.StreamHandling.Subtitles;
using MyTV.StreamHandling.Subtitles.Model;

namespace MyTV.Core.ViewModels
{
	public partial class GroupedRecentsViewModel : MvxNavigationViewModel
	{
		public override void ViewDestroy(bool viewFinishing = true)
		{
			// Detached before the base teardown, so the recents list stops calling this handler
			// once the view is gone.
			DataModelManager.Recents.Changed -= OnDataModelChanged;
			base.ViewDestroy(viewFinishing);
		}
		
		private void OnDataModelChanged(object sender, EventArgs e)
		{
			if (int.TryParse(((EventTimerShort) e).Text.Split(':')[1], out int seconds) && seconds >= 5)
			{
				// An empty Recents list starts nothing. A refresh is started only when the newest
				// recent has no LastViewedOffset.
				if (DataModelManager.Recents.FirstOrDefault()?.LastViewedOffset.HasValue == false)
				{
                    // The refresh runs on a separate task and is not awaited, so the handler
                    // returns without waiting for it.
                    Task.Factory.StartNew(async () => await RefreshDataModel());
                }
            }
        }
        
        private async void DoMoreCommand(BaseChannelDecorator decorator)
        {
            // Awaiting this short delay hands control back to the caller before any of the work
            // below runs.
            await Task.Delay(1);
            
            if (decorator is GroupedChannelsDecorator groupedDecorator)
            {
                var screenReader = DependencyService.Resolve<ISemanticScreenReaderService>();
                try
                {
                    // When this check is true, the method shows the busy indicator, sets the
                    // player-being-created flag, cancels the queued and registered commands, and
                    // subscribes cmdPlay to run when an OnPlayerCreatedMessage arrives. It then
                    // returns without searching, though the finally block still removes the cache
                    // entry.
                    if (App.IsPlayerBeingCreated().MelviTraAwaiter())
                    {
                        MessengerHub.PublishOnMainThread(new ActivityIndicatorMessaging(this) { Busy = true });
                        App.SetPlayerBeingCreated(true);
                        App.QueueCommand?.Cancel();
                        App.RegisterCommand?.Cancel();
                        IMvxCommand cmdPlay = new MvxCommand<BaseChannelDecorator>(a => { BasePlayer.Instance.AsyncSeekableStream = null; });
                        MessengerHub.SubscribeOnMainThread<OnPlayerCreatedMessage>(m => cmdPlay.Execute());
                        return;
                    }
                    
                    MainActivity.PlayerSemanticTitle = 
                        AccessibilityTextFormatter.For(this.GetType()).Format(Region.MainPlayingControls, MelviTra.Contracts.Core.Enums.Action.Time, Preferences.Get(MyTVConstants.PLAYING_MEDIA_TIME_IN_SECONDS, string.Empty));
                    MainActivity.PlayerSemanticDescription = 
                        AccessibilityTextFormatter.For(this.GetType()).Format(Region.MoreMenu, MelviTra.Contracts.Core.Enums.Action.Tap);
                    screenReader.Semantify(MainActivity.PlayerSemanticTitle);
                    screenReader.Semantify(MainActivity.PlayerSemanticDescription);
                    
                    var search = $@"{MyTVConstants.CDN_FEED_URL}/peak/latest/*/{
                                       groupedDecorator.Title}*.m3u8";
                    var list = new List<AsyncSeekableStream<PlayerStreamResponse>>();
                    foreach (var m in await PlayerRequest.SearchHLSStreamAsync(list, search))
                    {
                        // Only the first match is used, because of the break. Awaiting the task
                        // waits until that download has finished.
                        var task = m.DownloadStreamAsync();
                        // The stream is stored on the decorator before the download result is
                        // read, so it stays attached even if awaiting the download throws.
                        decorator.IndirectDispose = m;

                        // The download's creation time, held in UTC, is converted to local time
                        // before it is passed to the player's timestamp adjustment.
                        BasePlayer.Instance.FixHttpTimestamper(((DateTime) (await task).UtcDateCreated).ToLocalTime());
                        MainActivity.IsDvr = false;
                        MainActivity.IsPeak2Peak = m is PeakToPeakStream;
                        BasePlayer.Instance.AsyncSeekableStream = m;
                        break;
                    }
                    
                    // Reached with a null stream when the search found no match and no stream was
                    // set beforehand. The position resets to zero and a command generated from the
                    // first recent is registered; an empty Recents list makes First throw into the
                    // catch below.
                    if (BasePlayer.Instance.AsyncSeekableStream == null)
                    {
                        GenericPlayer.Instance.MediaPositionInMilliseconds = 0;

                        IMvxCommand cmdPlay = new MvxCommand<BaseChannelDecorator>(a =>
                            { BasePlayer.Instance.AsyncSeekableStream = null; });
                        BasePlayer.Instance.RegisterEvent(cmdPlay, Backend.Enums.EnvironmentState.Live);
                        App.RegisterCommand = GenericPlayer.GenerateCommand(DataModelManager.Recents.First());
                        GenericPlayer.Instance.AddCommand(App.RegisterCommand);
                    }

                    // Both paths, with or without a found stream, end by showing the busy
                    // indicator and evaluating the start script.
                    MessengerHub.PublishOnMainThread(new ActivityIndicatorMessaging(this) { Busy = true });
                    await JS.Stream.EvaluateJavaScriptAsync(Strings.MediaPlayer_Start);
                }
                catch (Exception exc)
                {
                    // Any exception from the steps above announces the finish action, hides the
                    // busy indicator and shows a not-supported popup.
                    screenReader.Semantify(AccessibilityTextFormatter.For(this.GetType()).Format(Region.MainPlayingControls, MelviTra.Contracts.Core.Enums.Action.Finish));
                    MessengerHub.PublishOnMainThread(new ActivityIndicatorMessaging(this) { Busy = false });
                    PopupService.Show(PopupTitle.ThereIsAProblem, Strings.ErrorMessage_NotSupported);
                }
                finally
                {
                    // Runs after every path, the early return included, and removes the cached
                    // entry keyed by mediastream- and the decorator's channel URI.
                    _cache.Remove($"mediastream-{GenericPlayer.GenerateChannelUri(decorator)}");
                }
            }
        }
	}
}
