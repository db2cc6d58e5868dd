/*
 * Drives the settings screens through MvvmCross navigation in a started app host and checks what
 * they store. ShowAsync navigates to a view model type and takes the newest instance of that type
 * from the presenter's stack. The tests then run commands and read the result back through
 * ISettingQuery or from files under the host's data folder. The contact form tests cover both
 * outcomes of its done command: a request folder with JSON and a zipped log, or a dialog message
 * with nothing filed and the form still shown.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Navigation;
using MyTV.Core.ViewModels;
using Xunit;

namespace MyTV.Tests
{
    public class SettingsTests
    {
        private static async Task<T> ShowAsync<T>(AppHost host) where T : class
        {
            await host.Resolve<IMvxNavigationService>().Navigate(typeof(T));
            // Last is taken because the stack can hold several instances of one type, as when the
            // recents screen is shown a second time below.
            return host.Setup.Presenter.Stack.OfType<T>().Last();
        }

        [Fact]
        public async Task SettingsRowsOpenTheirScreensAndTheSwitchesAreStored()
        {
            using var host = await AppHost.StartAsync();
            var settings = await ShowAsync<SettingsViewModel>(host);
            // The order of the titles fixes the indexes used below: 4 is Custom Programme Guide, 5
            // is Contact us and 2 is Recently watched.
            Assert.Equal(new[] { "Streaming", "Download", "Recently watched", "Social", "Custom Programme Guide", "Contact us" }, settings.Settings.Select(s => s.Title));

            settings.Settings[4].Command.Execute();
            var customEpg = await host.WaitForScreenAsync<CustomEpgViewModel>();
            Assert.All(new[] { customEpg.SettingsUrlLabel, customEpg.SettingsUrlHintText, customEpg.SettingsIsCompressedLabel, customEpg.SettingsRefreshRateLabel, customEpg.SettingsFileTypeLabel }, Assert.NotEmpty);
            settings.Settings[5].Command.Execute();
            await host.WaitForScreenAsync<ServiceDeskViewModel>();
            settings.Settings[2].Command.Execute();
            var recents = await host.WaitForScreenAsync<SettingsRecentViewModel>();
            Assert.True(recents.IsLiveHistoryEnabled);

            // The cast gives access to ExecuteAsync, so the switch and its save finish before the
            // setting is read. Settings[0] is the live history switch, which starts on.
            await ((MvvmCross.Commands.MvxAsyncCommand)recents.Settings[0].Command).ExecuteAsync();

            var stored = await host.Resolve<MyTV.DataModel.Contracts.ISettingQuery>().GetBySettingTypeAsync(MyTV.ServiceModel.Enums.SettingType.Recent);
            var data = Assert.IsType<MyTV.ServiceModel.RecentSettingData>(stored.SettingData);
            // Turning live history off stores its count as 0, while VOD keeps its count of 6.
            Assert.Equal((0, 6), (data.LiveNumberOfRecents, data.VodNumberOfRecents));
            // A new instance reads the stored data again, so its switches follow the stored
            // counts: 0 turns live off and 6 keeps VOD on.
            var reopened = await ShowAsync<SettingsRecentViewModel>(host);
            Assert.False(reopened.IsLiveHistoryEnabled);
            Assert.True(reopened.IsVodHistoryEnabled);
        }

        [Fact]
        public async Task DownloadPathIsStoredUnderTheAppFolder()
        {
            using var host = await AppHost.StartAsync();
            var download = await ShowAsync<SettingsDownloadViewModel>(host);

            await download.SaveDownloadPath("Movies");

            var stored = await host.Resolve<MyTV.DataModel.Contracts.ISettingQuery>().GetBySettingTypeAsync(MyTV.ServiceModel.Enums.SettingType.Download);
            var path = Assert.IsType<MyTV.ServiceModel.DownloadSettingData>(stored.SettingData).DownloadPath;
            // The relative name "Movies" is combined with the host's data folder, and that
            // directory must exist after the save.
            Assert.Equal(Path.Combine(host.Setup.DataFolder, "Movies"), path);
            Assert.True(Directory.Exists(path));
        }

        [Fact]
        public async Task ContactFormShowsTheVersionAndIsFiledWithTheAppsZippedLog()
        {
            using var host = await AppHost.StartAsync();
            var form = await ShowAsync<ServiceDeskViewModel>(host);
            Assert.Equal("1.0.0 (1)", form.SettingsAppVersion);
            form.SettingsSummary = "No sound";
            form.SettingsDescription = "Channel 5 plays without sound.";
            form.SettingsSender = "user@example.com";

            await ((MvvmCross.Commands.MvxAsyncCommand)form.DoneCommand).ExecuteAsync();

            // The request is expected in ServiceDesk/MYTV-1 under the data folder, with its fields
            // in request.json and the log in a file named ".zip".
            var request = Path.Combine(host.Setup.DataFolder, "ServiceDesk", "MYTV-1");
            var filed = JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(File.ReadAllText(Path.Combine(request, "request.json")));
            Assert.Equal("No sound", filed["summary"]);
            // The sender is filed under the key raiseOnBehalfOf.
            Assert.Equal("user@example.com", filed["raiseOnBehalfOf"]);
            using var zip = new ZipArchive(File.OpenRead(Path.Combine(request, ".zip")));
            // The archive must hold exactly one entry, the log, and that entry must contain an
            // info-level line.
            Assert.Contains("[INF] Realtime connection", new StreamReader(zip.Entries.Single().Open()).ReadToEnd());
            // Once the request is filed, the form is gone from the stack.
            Assert.DoesNotContain(form, host.Setup.Presenter.Stack);
        }

        /// <summary>
        /// Each row blanks one field, in turn an empty summary, a description of only a space and a
        /// null sender, and each case has its own message.
        /// </summary>
        [Theory]
        [InlineData("", "text", "user@example.com", "Add a subject for your request.")]
        [InlineData("No sound", " ", "user@example.com", "Insert a description of the problem you have faced.")]
        [InlineData("No sound", "text", null, "Insert an email for service support.")]
        public async Task ContactFormWithAnEmptyFieldIsRefused(string summary, string description, string sender, string error)
        {
            using var host = await AppHost.StartAsync();
            var form = await ShowAsync<ServiceDeskViewModel>(host);
            form.SettingsSummary = summary;
            form.SettingsDescription = description;
            form.SettingsSender = sender;

            await ((MvvmCross.Commands.MvxAsyncCommand)form.DoneCommand).ExecuteAsync();

            // The cast exposes the Shown list of messages, and the last message must be the error
            // for the blank field.
            Assert.Equal(error, ((UserDialogs)UserDialogs.Instance).Shown.Last());
            // Nothing is filed and the form stays on the stack, so the user can correct the field.
            Assert.False(Directory.Exists(Path.Combine(host.Setup.DataFolder, "ServiceDesk", "MYTV-1")));
            Assert.Contains(form, host.Setup.Presenter.Stack);
        }
    }
}
