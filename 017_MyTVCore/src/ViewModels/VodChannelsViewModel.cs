using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Contracts;
using MelviTra.ServiceModel.Core.Enums;
using MoreLinq;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.DataModel;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// VOD browsing screen showing six titles at a time, rotated on a timer while the view is
    /// attached.
    /// </summary>
    public class VodChannelsViewModel : BaseChannelsViewModel<VodChannelDecorator>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Prepare(Section section)
        {
            base.Prepare(section);
            // Captured once at Prepare. The culture handler frees resources using these values,
            // not the language current at the time of the change.
            var oldLanguage = Language;
            var oldPage = DefPage;
            Translations
              .CultureChanged
              .Subscribe(
                   culture =>
                   {
                       var newLanguage = culture.ToApiLanguage();
                       // First throws InvalidOperationException if no channel has the new language
                       // code. The section must hold a channel for every selectable language.
                       var newPage = Section.Channel
                                            .First(m => m.LanguageCode == newLanguage)
                                            .StartPage;
                       if(DownloadService != null)
                           DownloadService.ProgressChanged -= ProgressChanged;
                       // Frees each channel's language-specific images. French picks the French
                       // poster and landscape; any other language picks the English ones.
                       DataModel.Section.Channel.ForEach(c => c.Free(oldLanguage == ApiLanguage.French 
                                                                         ? c.PosterFrench
                                                                         : c.PosterEnglish,
                                                                     oldLanguage == ApiLanguage.French
                                                                         ? c.LandscapeFrench
                                                                         : c.LandscapeEnglish, oldLanguage, oldPage));
                       // Items are reloaded for the new language before Language is updated.
                       GetItems(newLanguage, newPage);
                       Language = newLanguage;
                   });
            Setup();
            // One filter entry per distinct filtered genre, sorted by that name. DistinctBy keeps
            // the first channel for each genre.
            var items = DataModel
                       .Section
                       .Channel
                       .DistinctBy(
                            channel => channel.GenreName.FilterAppleGenres())
                       .OrderBy(
                            channel => channel.GenreName.FilterAppleGenres())
                       .ToFilterItems()
                       .ToList();
            FilterServiceTypes = items.Where(filt => filt.Type == FilterType.Service);
            FilterHelperTypes = items.Where(filt => filt.Type == FilterType.Helper);
            FilterCategoryTypes = items.Where(filt => filt.Type == FilterType.Category).ToList();
            RaisePropertyChanged(nameof(FilterCategoryTypes));
            // Initial page: the first six titles that are visible, not live, and neither rented
            // nor owned.
            FilterChannels(DataModel
                          .Section
                          .Channel
                          .Where(
                               c => c.IsVisible != BackendStatus.NotVisible
                                 && c.ShowType
                                 != BackendShowType.Live
                                 && c.PurchaseStatus != StatusPurchased.Rented
                                 && c.PurchaseStatus != StatusPurchased.Own)
                          .Take(6).ToList());
            #pragma warning disable 4014
            // Fire-and-forget rotation loop. It starts only when more than six titles qualify.
            Task.Run(
                async () =>
                {
                    // Deferred query. Count, Skip and ToList each re-run it against the current
                    // channel list.
                    var visibleChannels = DataModel.Section.Channel.Where(
                                      c => c.IsVisible != BackendStatus.NotVisible
                                        && c.ShowType
                                        != BackendShowType.Live
                                        && c.PurchaseStatus != StatusPurchased
                                                                .Rented
                                        && c.PurchaseStatus != StatusPurchased.Own);
                    if(visibleChannels.Count()
                     > 6)
                    {
                        // SlideShowDuration is truncated to int and used as milliseconds for
                        // Task.Delay.
                        var scrollDelay
                            = (int)
                            MvvmCross.Mvx.GetSingleton<SettingsModel>()
                                         .SelectedData.SlideShowDuration;
                        // With titles e0..e40 this gives e31..e6, then e6..e11, then e0: 33
                        // entries. With e0..e9 it gives e9..e6, e6..e9, e0: 9 entries.
                        var remainingChannels = visibleChannels.Skip(6)
                                                               .Take(26)
                                                               .Reverse()
                                                               .ToList();
                        remainingChannels.AddRange(
                            visibleChannels.Skip(6)
                                           .Take(6)
                                           .ToList());
                        remainingChannels.Add(visibleChannels.ToList()[0]);
                        while(true)
                        {
                            // Checked once per tick. The loop ends only when the view is detached.
                            if(IsDetached) return;
                            await Task.Delay(scrollDelay);
                            // UI changes go through ApplyOnMainThreadForIos. Playback progress is
                            // reset to 0 for every title in the rotation.
                            ApplyOnMainThreadForIos(
                                () =>
                                {
                                    FilterChannels(remainingChannels.Take(6));
                                    remainingChannels.ForEach(
                                        c => c.PercentageFinishedPlaying = 0);
                                });
                            // Shift(1) builds the list used on the next tick.
                            remainingChannels
                               = remainingChannels
                                .Shift(1).ToList();
                        }
                    }
                }).ConfigureAwait(true);
            #pragma warning restore 4014
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            DownloadService.ProgressChanged -= ProgressChanged;
            Translations.CultureChanged.Dispose();
        }
    }
}
