// Stand-in for the phone's rate reviewer (the iOS one asks the App Store for its review prompt):
// with no store, it keeps each prompt it would show.
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.AppInfo;
using MyTV.Core;
using MyTV.DataModel.Contracts;

namespace MyTV.Host
{
    public class HostRateReviewer : BaseRateReviewer
    {
        public HostRateReviewer(IAppInfo appInfo, IPlaylistQuery playlistQuery) : base(appInfo, playlistQuery)
        {
        }

        /// <summary>
        /// How many times the review prompt was shown.
        /// </summary>
        public int Shown { get; private set; }

        public override Task ShowAsync(CancellationToken token = default)
        {
            this.Shown++;
            return Task.CompletedTask;
        }
    }
}
