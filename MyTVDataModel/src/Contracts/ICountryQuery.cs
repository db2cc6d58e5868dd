namespace MyTV.DataModel.Contracts
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using MyTV.ServiceModel;

    /// <summary>
    /// A null from GetLastUpdateAsync marks an empty countries table; NumberOfCountriesAsync
    /// returning zero is the count form of the same check.
    /// </summary>
    public interface ICountryQuery : IQuery<Country>
    {
        /// <summary>
        /// Gets the last time the countries updated, or null if the countries table is empty.
        /// </summary>
        /// <param name="token">The token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<DateTime?> GetLastUpdateAsync(CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Gets the number of countries.
        /// </summary>
        /// <param name="token">The token.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> NumberOfCountriesAsync(CancellationToken token = default(CancellationToken));
    }
}
