using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Core.NotificationService;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MelviTra.QueuedTaskProcessor.Core;
using MelviTra.Zipper.Core;
using MyTV.Backend.Enums;
using MyTV.Core.Decorators;
using MyTV.DataModel;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using Humanizer;
using MoreLinq;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Linq;

namespace MyTV.Core.ViewModels
{
    public partial class ProgrammeDownloadsViewModel : BaseDownloadsViewModel<ProgrammeDecorator>
    {
        private readonly IDownloadManager downloadManager;

        public event EventHandler<IEnumerable<ProgrammeDecorator>> ShareRequested;

        /// <summary>
        /// The list follows the progress the download manager reports.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProgrammeDownloadsViewModel(INotificationService notificationService, IDownloadItemQuery downloadItemQuery, IDownloadItemCommand downloadItemCommand, IDownloadManager downloadManager)
            : base(notificationService, downloadItemQuery, downloadItemCommand)
        {
            this.downloadManager = downloadManager;
            WatchCommand = new MvxCommand<ProgrammeDecorator>(DoHandleMoreProgrammeCommand);
            downloadManager.ProgressChanged += DoHandleDownloadProgress;
        }

        /// <summary>
        /// Runs on a tap on the list.
        /// </summary>
        public IMvxCommand<ProgrammeDecorator> WatchCommand { get; }

        /// <summary>
        /// Detaches the download manager's progress callback when the view is destroyed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Base teardown runs first, and the handler stays attached until it returns, so
            // callbacks can still arrive during it.
            base.ViewDestroy(viewFinishing);
            downloadManager.ProgressChanged -= DoHandleDownloadProgress;
        }

        /// <summary>
        /// A download reported progress: the row of its file reads its progress again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoHandleDownloadProgress(object sender, DownloadProgress progress)
        {
            Downloads.FirstOrDefault(d => d.DownloadItem?.Path == progress.FileNameToSave)?.RaisePropertyChanged(nameof(ProgrammeDecorator.DownloadItem));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoHandleMoreProgrammeCommand(ProgrammeDecorator decorator)
        {
            Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
            {
            });
        }
    }
}
