/*
 * Gives a section the number of channels it holds, loaded once and cached. LoadIfNeededAsync is
 * the entry point: it looks up the section's playlist and then asks one of two abstract counters,
 * which subclasses supply. An empty section id selects the custom-section counter and any other id
 * selects the plain one. The result is stored in NumberOfChannels, announced through
 * PropertyChanged, and followed by LoadCompleted. Section must be set before loading, and one
 * cancellation source serves every load of the instance.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Components;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MvvmCross.ViewModels;
using Microsoft.Extensions.Logging;
using MyTV.ServiceModel.Enums;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace MyTV.Core.Decorators
{
    public abstract class BaseSectionDecorator : MvxNotifyPropertyChanged, ILoadableEntity
    {
        public Section Section { get; set; }
        public event EventHandler LoadCompleted;
        /// <summary>
        /// Null means not loaded yet. Once set, later LoadIfNeededAsync calls skip the queries and
        /// only raise LoadCompleted.
        /// </summary>
        public int? NumberOfChannels { get; private set; }
        protected readonly ISectionQuery SectionQuery;
        private readonly IPlaylistQuery playlistQuery;
        /// <summary>
        /// Created once per instance and passed to both counters. CancelLoadingIfNeeded cancels it,
        /// and it is never replaced.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource;
        private readonly ILogger logger;
        private bool isLoading;

        protected BaseSectionDecorator(IPlaylistQuery playlistQuery, ISectionQuery sectionQuery, ILoggerFactory loggerFactory)
        {
            this.playlistQuery = playlistQuery;
            SectionQuery = sectionQuery;
            logger = loggerFactory.CreateLogger(GetType().FullName);
            cancellationTokenSource = new CancellationTokenSource();
            isLoading = false;
        }

        /// <summary>
        /// A call made while a load is running returns without raising LoadCompleted, so that
        /// caller hears only the running load's event.
        /// </summary>
        public async void LoadIfNeededAsync()
        {
            if (isLoading)
            {
                return;
            }

            if (NumberOfChannels != null)
            {
                LoadCompleted?.Invoke(this, EventArgs.Empty);
                return;
            }

            isLoading = true;
            // A null PlaylistId becomes Guid.Empty here. The playlist is fetched on both paths,
            // but its Id is read only on the custom-section path.
            var currentPlaylist = await playlistQuery.GetSingleAsync(Section.PlaylistId.GetValueOrDefault()).ConfigureAwait(false);

            // An empty SectionId marks a custom section. Its channels are counted by custom type
            // within the section's playlist.
            if (Section.Id.GetValueOrDefault() == Guid.Empty)
            {
                NumberOfChannels = await GetNumberOfChannelsInCustomSectionAsync(Section.CustomSectionType.GetValueOrDefault(),
                    currentPlaylist.Id.GetValueOrDefault(), cancellationTokenSource.Token).ConfigureAwait(false);
            }
            else
            {
                NumberOfChannels = await GetNumberOfChannelsInSectionAsync(Section.Id.GetValueOrDefault(), cancellationTokenSource.Token)
                    .ConfigureAwait(false);
            }
            // The property's private setter raises nothing by itself, so bindings are told here.
            RaisePropertyChanged(nameof(NumberOfChannels));

            // LoadCompleted fires while isLoading is still true, so a handler that calls
            // LoadIfNeededAsync again returns at the first guard without a second event.
            LoadCompleted?.Invoke(this, EventArgs.Empty);
            isLoading = false;
        }

        public void CancelLoadingIfNeeded()
        {
            // A cancelled source stays cancelled, so every later load on this instance gets an
            // already cancelled token.
            cancellationTokenSource.Cancel();
        }

        protected abstract Task<int> GetNumberOfChannelsInSectionAsync(Guid sectionId, CancellationToken token);

        protected abstract Task<int> GetNumberOfChannelsInCustomSectionAsync(
            CustomSectionType customSectionType, Guid playlistId, CancellationToken token);
    }
}
