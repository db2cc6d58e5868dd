using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Core.Logging;
using MelviTra.QueuedTaskProcessor.Core;
using MelviTra.RestService.Core.Exceptions;
using MelviTra.Zipper.Core;
using MyTV.Backend.Enums;
using MyTV.Core.Decorators;
using MyTV.Core.Services;
using MyTV.DataModel;
using MyTV.ServiceModel;
using Humanizer;
using MoreLinq;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace MyTV.Core.ViewModels
{
    public partial class ProgrammeDownloadsViewModel : BaseDownloadsViewModel<ProgrammeDecorator>
    {
        public event EventHandler<IEnumerable<ProgrammeDecorator>> ShareRequested;

        /// <summary>
        /// Detaches the same four download callbacks that the playlist screen detaches when its
        /// view is destroyed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Base teardown runs first, and these four handlers stay attached until it returns, so
            // callbacks can still arrive during it.
            base.ViewDestroy(viewFinishing);
            CustomUserInterfaceCallbacks.OnNewFilesAvailable -= DoHandleNewFilesAvailable;
            CustomUserInterfaceCallbacks.OnDownloadProgressEvent -= DoHandleDownloadProgress;
            CustomUserInterfaceCallbacks.OnBackgroundDownloadStarted -= DoHandleBackgroundDownloadStarted;
            CustomUserInterfaceCallbacks.OnBackgroundDownloadStopped -= DoHandleBackgroundDownloadStopped;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoHandleMoreProgrammeCommand(ProgrammeDecorator decorator)
        {
            Dispatcher.RequestMainThreadAction(() =>
            {
            });
        }
    }
}
