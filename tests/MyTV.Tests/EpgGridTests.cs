/*
 * Stores a playlist with one section of two live channels and one VOD channel, and saves three BBC
 * programmes, two today and one tomorrow. It then opens the EPG grid for that section and checks
 * its rows and cells as the view binds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MyTV.Core.ViewModels;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using Xunit;
using static MyTV.Tests.AppHost;

namespace MyTV.Tests
{
    /// <summary>
    /// The EPG grid of a section, read as its view reads it.
    /// </summary>
    public class EpgGridTests
    {
        [Fact]
        public async Task GridShowsTheLiveChannelsOfTheSectionWithTodaysProgrammes()
        {
            using var host = await AppHost.StartAsync();
            // The VOD channel Alien sits in the same section, so the grid can be shown to leave
            // non-live channels out.
            var playlist = await host.StorePlaylistAsync("Home", NewSection("News", 0, NewChannel("BBC", ChannelType.Live, 0), NewChannel("CNN", ChannelType.Live, 1), NewChannel("Alien", ChannelType.Vod, 2)));
            // Local midnight converted to UTC is the base for every programme time, so "today"
            // here is the grid's local day.
            var today = DateTime.Today.ToUniversalTime();
            // Breakfast is saved after Weather, yet the grid must list it first. The programme on
            // the next day must not appear.
            await host.Resolve<IProgrammeCommand>().SaveAllAsync(new List<Programme>
            {
                new Programme { IndexableName = "bbc", Title = "Weather", StartDate = today.AddHours(9), EndDate = today.AddHours(10) },
                new Programme { IndexableName = "bbc", Title = "Breakfast", StartDate = today.AddHours(7), EndDate = today.AddHours(9) },
                new Programme { IndexableName = "bbc", Title = "Tomorrow", StartDate = today.AddDays(1).AddHours(7), EndDate = today.AddDays(1).AddHours(8) },
            });
            var news = (await host.Resolve<ISectionQuery>().GetAllAsync(ChannelType.Live, playlistId: playlist.Id)).Single();

            await host.Resolve<IMvxNavigationService>().Navigate<EPGGridViewModel, Section>(news);
            var grid = host.Setup.Presenter.Stack.OfType<EPGGridViewModel>().Single();

            Assert.Equal("News", grid.SectionName);
            // One row per live channel, keyed by lower-case index name, in channel order.
            Assert.Equal(new[] { "bbc", "cnn" }, grid.EPGDecorators.Select(row => row.IndexableName));
            Assert.Equal(new[] { "Breakfast", "Weather" }, grid.EPGDecorators[0].ProgrammeDecorators.Select(cell => cell.Programme.Title));
            Assert.All(grid.EPGDecorators[0].ProgrammeDecorators, cell => Assert.Equal("BBC", cell.Channel.Name));
            // CNN still gets a row, with no cells, although no programme was saved for it.
            Assert.Empty(grid.EPGDecorators[1].ProgrammeDecorators);
        }
    }
}
