namespace MyTV.DataModel.Contracts
{
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// Writes settings; one setting a type.
    /// </summary>
    public interface ISettingCommand : ICommand<Setting>
    {
        /// <summary>
        /// Fetches the settings page at the data's Url, keeps it at its FilePath and returns its
        /// text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<string> GetUrlSettingDataAsync(DownloadSettingData downloadSettingData, CancellationToken cancellationToken = default(CancellationToken));
    }
}
