/*
 * Decides whether to offer a rate-and-review prompt and leaves showing it to subclasses through
 * ShowAsync. ShouldShowAsync compares the version stored in Preferences with AppVersion, then asks
 * the playlist query how many playlists exist. Before returning true it records the current
 * version. A caller that gets true should therefore show the prompt right away, because a second
 * call for the same version returns false.
 */
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.AppInfo;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using Xamarin.Essentials;

namespace MyTV.Core
{
    public abstract class BaseRateReviewer : IRateReviewer
    {
        private readonly IAppInfo appInfo;
        private readonly IPlaylistQuery playlistQuery;

        protected string AppVersion
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // For example, version 2.1, build 45 and an operating system value printing as iOS
                // give "v2.1.45 ios". A new build number alone therefore counts as a new version.
                return
                    $"v{this.appInfo.Version}.{this.appInfo.BuildNumber} {this.appInfo.OperatingSystem.ToString().ToLower()}";
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected BaseRateReviewer(IAppInfo appInfo, IPlaylistQuery playlistQuery)
        {
            this.appInfo = appInfo;
            this.playlistQuery = playlistQuery;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public abstract Task ShowAsync(CancellationToken token = default);

        /// <summary>
        /// The prompt is offered once for each app version, and only to a user who has a
        /// playlist; the version it was offered for is kept under Constants.RateReviewer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<bool> ShouldShowAsync()
        {
            // A key that was never stored reads as null, which never equals AppVersion. The
            // version check comes first, so the playlist count is queried only when the version is
            // new.
            if (Preferences.Get(Constants.RateReviewer, null) == this.AppVersion
                || await this.playlistQuery.NumberOfPlaylistsAsync() == 0)
            {
                return false;
            }

            Preferences.Set(Constants.RateReviewer, this.AppVersion);
            return true;
        }
    }
}
