/*
 * Looks up one movie info record by its entity URN in the local database and maps it to the
 * service model, building on the shared base query. The lookup runs a parameterised query on the
 * database manager's read connection and passes the first matching row, or null when none matches,
 * to the mapper.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using ServiceModel = MyTV.ServiceModel;

namespace MyTV.DataModel.Queries
{
    public class MovieInfoQuery : BaseQuery<ServiceModel.MovieInfo, DbMovieInfo>, IMovieInfoQuery
    {
        private readonly IDatabaseManager databaseManager;
        private readonly IMapper mapper;

        public MovieInfoQuery(IMapper mapper, IDatabaseManager databaseManager) : base(mapper, databaseManager)
        {
            this.mapper = mapper;
            this.databaseManager = databaseManager;
        }

        public async Task<ServiceModel.MovieInfo> GetWithEntityUrnAsync(string entityUrn, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // The URN is bound to the placeholder. If several rows share a URN, the first one
                // returned is used, since the query has no ORDER BY.
                var item = (await databaseManager
                                .GetReadConnection()
                                .QueryAsync<DbMovieInfo>("SELECT * FROM [DbMovieInfo] WHERE [EntityUrn] = ?", entityUrn)
                                .ConfigureAwait(false))
                    .FirstOrDefault();
                return mapper.Map<ServiceModel.MovieInfo>(item);
            }
            catch(Exception e)
            {
            }

            // Reached only when the query or the mapping throws, so the caller gets null for such
            // a failure instead of an exception.
            return null;
        }
    }
}
