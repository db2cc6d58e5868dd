/*
 * Ties a download's progress to system notifications. When the channel reports a status change
 * while the download is downloading and its file name passes IsTsFileName, handlers are attached
 * for progress, completion and cancellation. These add, edit and remove a notification keyed by
 * the file name. Separately, the start of a subscription purchase cancels a running download
 * through the channel's cancellation source.
 */
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.ServiceModel;
using MvvmCross.ViewModels;
using Plugin.InAppBilling;
using System.Threading;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base download programme view model class.
    /// </summary>
    public abstract partial class BaseDownloadProgrammeViewModel<TParameter> : MvxNavigationViewModel<TParameter> where TParameter : class
    {
        /// <summary>
        /// Registers the download satus changed.
        /// </summary>
        /// <param name="progress">Progress.</param>
        /// <param name="token">Token.</param>
        private static void RegisterDownloadStatusChanged(DownloadProgress progress, CancellationToken token = default)
        {
            if (progress.TvChannel != null)
            {
                // The status handler captures this flag so the notification handlers are attached
                // once, however many status changes follow.
                var notificationHandlersAdded = false;
                progress.TvChannel.StatusChanged += (sender, status) =>
                {
                    if (progress.DownloadStatus == DownloadStatus.Downloading)
                    {
                        if (!notificationHandlersAdded && progress.TvChannel.FileName.IsTsFileName())
                        {
                            notificationHandlersAdded = true;
                            progress.DownloadProgressChanged += async (send, e) =>
                            {
                                // Only the first percent and every tenth one update the
                                // notification: at 1 it is added and then edited, at 10, 20 and so
                                // on it is edited, and at 15 nothing happens.
                                if (progress.Progress % 10 == 0 || progress.Progress == 1)
                                {
                                    if (progress.Progress == 1) NotificationService.AddNotification(progress.TvChannel.Title, progress.TvChannel.FileName, progress.TvChannel.ImageString);

                                    // On the tenth-percent steps, the edit waits until the
                                    // section's duration has been fetched.
                                    if (progress.DownloadStatus == DownloadStatus.Downloading && progress.Progress != 1) await progress.Section.GetDuration();

                                    NotificationService.EditNotification(progress.TvChannel.FileName, $"{LanguageService.Downloading}: {progress.Progress}%");
                                }
                            };
                            // On completion, the progress notification is replaced by a completed
                            // one for the same file name.
                            progress.DownloadCompleted += (send, e) =>
                            {
                                NotificationService.RemoveNotification(progress.TvChannel.FileName);
                                NotificationService.AddDownloadCompletedNotification(progress.TvChannel.Title, progress.TvChannel.FileName, progress.TvChannel.ImageString);
                            };
                            progress.DownloadCancelled += (send, e) =>
                            {
                                NotificationService.RemoveNotification(progress.TvChannel.FileName);
                            };
                        }
                    }
                };
                // This handler is attached whenever the channel is set, whether or not the status
                // handler above ever fires.
                InAppBillingService.PurchaseSubscriptionStarts += (send, e) =>
                {
                    if (progress.DownloadStatus == DownloadStatus.Downloading)
                    {
                        progress.TvChannel.DownloadCancellationTokenSource.Cancel();
                    }
                };
            }
        }
    }
}
