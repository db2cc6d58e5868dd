using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;

namespace MyTV.DataModel.Queries
{
	public class CountryQuery : BaseQuery<Country, DbCountry>, ICountryQuery
	{
		private readonly IDatabaseManager databaseManager;

		/// <summary>
		/// Returns CreatedOnUtc of the most recently created country row, or null when the table is
		/// empty.
		/// </summary>
		public async Task<DateTime?> GetLastUpdatedDatetime()
		{
			var query = await databaseManager
                .Database
                .Table<DbCountry>()
                .OrderByDescending(dbCountry => dbCountry.CreatedOnUtc)
                .FirstOrDefaultAsync()
                .ConfigureAwait(true);
			return query?.CreatedOnUtc;
		}

		public CountryQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
		{
			this.databaseManager = databaseManager;
		}
	}
}
