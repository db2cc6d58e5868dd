/*
 * A direct job, with the lowest execution order among these jobs, that refreshes stored
 * app-information settings and fetches two HTML documents. For each of four setting types it loads
 * the stored setting, or starts a new one when none exists, and overwrites its data with a device
 * value or a fixed value. Between that and saving, it asks the setting command for the consent
 * page and the what's-new page under the API root. Each page request is paired with the local
 * settings file path for its type. All four app-information settings are written together at the
 * end in a single SaveAllAsync call.
 */
using MelviTra.Contracts.Core.FileSystem;
using MelviTra.RestService.Core;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Settings;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Device = Xamarin.Essentials.Device;

namespace MyTV.Core.Jobs
{
    public class LoadSettingsJob : BaseJob, ILoadSettingsJob
    {
        public override string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; } = typeof(ILoadSettingsJob).FullName;
        public override JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; } = JobType.Direct;

        public override int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; } = 0;

        public override DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; } = null;

        public override bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; } = true;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task<bool> RunAsync(CancellationToken token = default(CancellationToken))
        {
            ISettingQuery settingQuery =
                MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<ISettingQuery>();
            IFileSystem fileSystem =
                MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<IFileSystem>();
            ISettingCommand settingCommand = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<ISettingCommand>();

            List<Setting> valuesList = new List<Setting>();


            SettingType[] appInfoSettings = new[]
            {
                SettingType.AppPackage,
                SettingType.AppVersion,
                SettingType.OsInfo,
                SettingType.DeviceType
            };

            foreach (SettingType settingType in appInfoSettings)
            {
                // A stored setting is reused with its identity, and a new one is created only when
                // the query returns null.
                Setting setting = await settingQuery.GetBySettingTypeAsync(settingType, token) ?? new Setting { SettingType = settingType };
                // Any type missing from this switch throws ArgumentOutOfRangeException. A type
                // added to the array above therefore needs a matching case here, or every run
                // fails before saving.
                setting.SettingData = settingType switch
                {
                    SettingType.AppPackage => "",
                    SettingType.OsInfo => Device.RuntimePlatform,
                    SettingType.AppVersion => "1.0.0",
                    SettingType.DeviceType => Device.Idiom.ToString(),
                    _ => throw new ArgumentOutOfRangeException()
                };
                valuesList.Add(setting);
            }


            // The URL is the API root with "/consent.html" appended, and the file path comes from
            // the file system service for the ConsentHtml setting type.
            DownloadSettingData consentUrlData = new DownloadSettingData
            {
                Url = $"{Settings.Instance.ApiRoot}/consent.html",
                FilePath = fileSystem.GetSettingsFilePath(SettingType.ConsentHtml)
            };

            DownloadSettingData whatsNewData = new DownloadSettingData
            {
                Url = $"{Settings.Instance.ApiRoot}/whatsnew.html",
                FilePath = fileSystem.GetSettingsFilePath(SettingType.WhatsNewHtml)
            };

            // The two pages are requested one after the other, before the settings are saved.
            string consentHtml = await settingCommand.GetUrlSettingDataAsync(consentUrlData);

            string whatsNewHtml = await settingCommand.GetUrlSettingDataAsync(whatsNewData);


            // Nothing is written until both page requests return, so a request that throws leaves
            // all four settings unchanged in storage.
            await settingCommand.SaveAllAsync(valuesList, token);

            return true;

        }
    }
}
