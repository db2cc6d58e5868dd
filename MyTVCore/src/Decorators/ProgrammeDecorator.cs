/*
 * Wraps a programme and its channel for lists and exposes the picon URL and the channel's download
 * status and progress. Status and progress are read live from the download manager on each access,
 * keyed by the channel. UpdateProgress and DownloadStatusChangedEvent only raise change
 * notifications so that bindings read those values again. UnsubscribeFromProgress detaches the
 * progress handler and disposes the status subscription.
 */
using System;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MelviTra.ServiceModel.Core;
using MvvmCross.ViewModels;

namespace MyTV.Core.Decorators
{
   public partial class ProgrammeDecorator : MvxNotifyPropertyChanged, IDownloadItemDecorator
   {
      /// <summary>
      /// Disposed by UnsubscribeFromProgress.
      /// </summary>
      IDisposable downloadStatusChangedSubscription;
      readonly string _placeholder;
      Programme programme;
      Channel channel;
      DownloadItem downloadItem;

      readonly IMyTVServiceMapping serviceMapping;
      readonly IDownloadManager downloadManager;

      ProgrammeDecorator()
      {
      }

      public ProgrammeDecorator(IMyTVServiceMapping serviceMapping, IDownloadManager downloadManager)
      {
         this.serviceMapping = serviceMapping;
         this.downloadManager = downloadManager;
      }

      public Programme Programme
      {
         get => programme;
         set
         {
            programme = value;
         }
      }

      public Channel Channel
      {
         get => channel;
         set
         {
            channel = value;
         }
      }

      public DownloadItem DownloadItem
      {
         get => downloadItem;
         set => downloadItem = value;
      }

      /// <summary>
      /// Not stored, so a changed status shows up only after a notification makes bindings read
      /// this again.
      /// </summary>
      public DownloadStatus? DownloadStatus
      {
         get
         {
            return downloadManager.GetDownloadStatus(channel);
         }
      }

      public string Placeholder => _placeholder;

      public string ChannelPiconUrl =>
         new Uri($"{serviceMapping.BaseUrl}{serviceMapping.PiconByChannelUrl}?url={Uri.EscapeDataString(channel.Url)}").ToString();

      DownloadProgress CurrentProgress =>
         downloadManager.GetDownloadProgress(channel);

      public void UnsubscribeFromProgress()
      {
         // The download manager's event keeps a reference to this decorator until the handler is
         // removed here.
         downloadManager.ProgressChanged -= UpdateProgress;
         downloadStatusChangedSubscription.Dispose();
      }

      /// <summary>
      /// A download's progress was reported: bindings read the channel's progress again.
      /// </summary>
      void UpdateProgress(object sender, DownloadProgress downloadProgress)
      {
         RaisePropertyChanged(nameof(CurrentProgress));
      }

      void DownloadStatusChangedEvent(object sender, DownloadStatus downloadStatus)
      {
         RaisePropertyChanged(nameof(DownloadStatus));
      }
   }
}
