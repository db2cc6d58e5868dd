/*
 * Reads country rows through the read connection to report when countries were last stored and how
 * many there are.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

namespace MyTV.DataModel.Queries
{
	public class CountryQuery : BaseQuery<Country, DbCountry>, ICountryQuery
	{
		/// <summary>
		/// Kept as a separate reference to the same database manager that is handed to the base
		/// class.
		/// </summary>
		private readonly IDatabaseManager databaseManager;

		/// <summary>
		/// Returns LastModifiedDate of the most recently stored country row, or null when the table
		/// is empty.
		/// </summary>
		public async Task<DateTime?> GetLastUpdateAsync(CancellationToken token = default(CancellationToken))
		{
			// Sorting descending and taking the first row gives the largest LastModifiedDate.
			var query = await databaseManager
                .GetReadConnection()
                .Table<DbCountry>()
                .OrderByDescending(dbCountry => dbCountry.LastModifiedDate)
                .FirstOrDefaultAsync()
                .ConfigureAwait(true);
			// On an empty table the row is null, and the null-conditional turns that into a null
			// date.
			return query?.LastModifiedDate;
		}

		public Task<int> NumberOfCountriesAsync(CancellationToken token = default(CancellationToken))
		{
			// Counts the whole table, so an empty table gives 0.
			return databaseManager
                .GetReadConnection()
                .Table<DbCountry>()
                .CountAsync();
		}

		public CountryQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
		{
			this.databaseManager = databaseManager;
		}
	}
}
