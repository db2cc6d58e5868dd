/*
 * Wraps a live channel for channel lists, adding its current and next programme, its section and a
 * picon URL built from the service mapping. LoadIfNeededAsync fills the programmes through the
 * programme query. If the section is custom, it swaps in the section that holds the channel.
 * Afterwards it raises change notifications and LoadCompleted. A second constructor builds
 * placeholder rows that carry only a title and a section.
 */
using System;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.Components;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Microsoft.Extensions.Logging;

namespace MyTV.Core.Decorators
{
   public class LiveChannelDecorator : BaseChannelDecorator, IDownloadItemDecorator, ILoadableEntity
   {
      readonly IMyTVServiceMapping serviceMapping;
      readonly IProgrammeQuery programmeQuery;
      readonly ISectionQuery sectionQuery;
      readonly ILogger<LiveChannelDecorator> logger;
      Programme currentProgramme;
      Programme nextProgramme;
      Section _section;
      /// <summary>
      /// Set only by the placeholder constructor and null for rows built with services.
      /// </summary>
      readonly string _placeholder;
      DownloadItem _downloadItem;

      public Programme CurrentProgramme
      {
         get => currentProgramme;
         set => currentProgramme = value;
      }

      public Programme NextProgramme
      {
         get => nextProgramme;
         set => nextProgramme = value;
      }

      public Section Section
      {
         get => _section;
         set => _section = value;
      }

      /// <summary>
      /// Gives an empty string rather than null while no programme is loaded. The same holds for
      /// the next title below.
      /// </summary>
      public string CurrentProgrammeTitle =>
         currentProgramme == null ? string.Empty : currentProgramme.Title;

      public string NextProgrammeTitle =>
         nextProgramme == null ? string.Empty : nextProgramme.Title;

      public string Placeholder => _placeholder;

      /// <summary>
      /// Built again on each read. The channel URL is escaped into the query, so "a b&amp;c"
      /// becomes "a%20b%26c". A null Channel.Url throws, and so does a result that is not an
      /// absolute URI.
      /// </summary>
      public string ChannelPiconUrl =>
         new Uri($"{serviceMapping.BaseUrl}{serviceMapping.PiconByChannelUrl}?url={Uri.EscapeDataString(Channel.Url)}").ToString();

      public DownloadItem DownloadItem
      {
         get => _downloadItem;
         set => _downloadItem = value;
      }

      public event EventHandler LoadCompleted;

      public LiveChannelDecorator(
          IMyTVServiceMapping serviceMapping,
          IProgrammeQuery programmeQuery,
          ISectionQuery sectionQuery,
          ILogger<LiveChannelDecorator> logger)
      {
         this.logger = logger;
         this.serviceMapping = serviceMapping;
         this.programmeQuery = programmeQuery;
         this.sectionQuery = sectionQuery;
      }

      /// <summary>
      /// A placeholder row of a group: it shows the programme's title as its placeholder and
      /// belongs to the group's section.
      /// </summary>
      public LiveChannelDecorator(Programme placeholder, Tuple<ChannelType, Section> properties)
      {
         // The services and logger stay unset with this constructor. The row holds only its title
         // and its section.
         _placeholder = placeholder.Title;
         _section = properties.Item2;
      }

      public async void LoadIfNeededAsync()
      {
         try
         {
            // Returns early only when both programmes are present. If either is missing, both are
            // queried again.
            if (this.currentProgramme != null && this.nextProgramme != null)
            {
               LoadCompleted?.Invoke(this, EventArgs.Empty);
               return;
            }

            var currentProgramme = await programmeQuery.GetCurrentProgrammeForChannelAsync(Channel.IndexableName)
                .ConfigureAwait(false);

            // Only a non-null answer replaces the stored programme, so a programme loaded earlier
            // survives a query that finds nothing.
            if (currentProgramme != null)
            {
               CurrentProgramme = currentProgramme;
               RaisePropertyChanged(nameof(CurrentProgrammeTitle));
            }

            var nextProgramme = await programmeQuery.GetNextProgrammeForChannelAsync(Channel.IndexableName)
                .ConfigureAwait(false);

            if (nextProgramme != null)
            {
               NextProgramme = nextProgramme;
               RaisePropertyChanged(nameof(NextProgrammeTitle));
            }

            // An empty SectionId marks a custom section. It is swapped for the full section that
            // holds the channel. Section must be set before loading.
            if (_section.Id.GetValueOrDefault() == Guid.Empty)
            {
               _section = await sectionQuery.GetByChannelAsync(Channel.Id.GetValueOrDefault())
                  .ConfigureAwait(false);
            }

            // The picon URL is computed on each read, so this notification makes bindings rebuild
            // it.
            RaisePropertyChanged(nameof(ChannelPiconUrl));
            LoadCompleted?.Invoke(this, EventArgs.Empty);
         }
         catch (Exception e)
         {
            // A failure anywhere above is logged and LoadCompleted is not raised. Values set
            // before the failure stay in place.
            logger.LogError(e, "{Exception}", e);
         }
      }
      
      public void CancelLoadingIfNeeded()
      {
      }
   }
}
