using MelviTra.Contracts.Core.Logging;
using MelviTra.QueuedTaskProcessor.Core;
using MyTV.Backend.Enums;
using MyTV.Core.Services;
using MyTV.DataModel;
using MyTV.ServiceModel;
using Humanizer;
using MoreLinq;
using MvvmCross.Commands;
using MvvmCross.Logging;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MyTV.Core.Decorators;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MelviTra.Zipper.Core;

namespace MyTV.Core.ViewModels
{
    public partial class PlaylistsViewModel : MvxNavigationViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Prepare()
        {
            // Without playlists nothing is rebuilt and the existing Decorators stay as they are.
            if (DataModel.Playlists == null) return;
            
            int newCount;
            var decorators = CreatePlaylistDecorators();
            // The first build counts every playlist as new. Later builds count only the growth: 5
            // shown and 7 now gives 2. Equal or fewer playlists give zero or less, so no disk load
            // starts.
            if (!hasSetDecorators)
            {
                hasSetDecorators = true;
                newCount = decorators.Count;
            }
            else
            {
                newCount = decorators.Count - ( Decorators?.Count ?? 0 );
            }

            // Replaced only after the difference is taken, because the old count is read from this
            // property.
            Decorators = decorators;

            if (newCount > 0)
            {
                // Runs on the thread pool and is not awaited, so Prepare returns before the load
                // finishes.
                _ = Task.Run(() => DataModel.LoadAllPlaylistAssetsAgainstDisk());
            }
        }

        private List<PlaylistDecorator> CreatePlaylistDecorators()
        {
            var decorators = new List<PlaylistDecorator>();
            foreach (var p in DataModel.Playlists)
            {
                decorators.Add(new PlaylistDecorator(DataModel, p));
            }

            return decorators;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDestroy(bool viewFinishing = true)
        {
            CustomUserInterfaceCallbacks.OnNewFilesAvailable -= DoHandleNewFilesAvailable;
            CustomUserInterfaceCallbacks.OnDownloadProgressEvent -= DoHandleDownloadProgress;
            CustomUserInterfaceCallbacks.OnBackgroundDownloadStarted -= DoHandleBackgroundDownloadStarted;
            CustomUserInterfaceCallbacks.OnBackgroundDownloadStopped -= DoHandleBackgroundDownloadStopped;

            // The reset works on its own copy of the list, not on the Decorators property.
            decoratorsToReset = new List<PlaylistDecorator>(Decorators);
            Task.Run(() => ResetDecoratorsAsync());

            base.ViewDestroy(viewFinishing);
        }

        #region Event Handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDataModelChanged(object sender, EventArgs e)
        {
            // Rebuilding and raising change notifications happen on the main thread, since bound
            // views observe these properties.
            Dispatcher.RequestMainThreadAction(() =>
            {
                Prepare();

                RaisePropertyChanged(nameof(DisplayLongText));
                if (MosaicList != null)
                {
                    foreach (var item in MosaicList)
                    {
                        item.RaisePropertyChanged(nameof(MosaicEntry.ImagePath));
                    }
                }
            });
        }

        #endregion
    }
}
