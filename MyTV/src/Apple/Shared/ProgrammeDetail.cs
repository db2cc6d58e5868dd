/*
 * Implements IProgrammeDetail by taking five services through its constructor: download item
 * queries, user dialogs, localized text, device info and app configuration. It holds them in
 * readonly fields that are set once and never reassigned.
 */
using Acr.UserDialogs;
using MvvmCross.Localization;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;
using MelviTra.Contracts.Core.DeviceInfo;
using System.Runtime.CompilerServices;
using MelviTra.Locales;

namespace MyTV.Apple.Shared
{
    public class ProgrammeDetail : IProgrammeDetail
    {
        private readonly IDownloadItemQuery downloadItemQuery;
        private readonly IUserDialogs userDialogs;
        private readonly IMvxTextProvider resourceLoader;
        private readonly IDeviceInfo deviceInfo;
        private readonly IAppConfig appConfig;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProgrammeDetail(IDownloadItemQuery downloadItemQuery, IUserDialogs userDialogs, IMvxTextProvider resourceLoader, IDeviceInfo deviceInfo, IAppConfig appConfig)
        {
            // Arguments are stored without null checks, so a null service is kept and fails only
            // when that field is dereferenced.
            this.downloadItemQuery = downloadItemQuery;
            this.userDialogs = userDialogs;
            this.resourceLoader = resourceLoader;
            this.deviceInfo = deviceInfo;
            this.appConfig = appConfig;
        }
    }
}
