/*
 * Shared read side for query classes. Each call takes the database manager's read connection,
 * reads TDao rows and maps them to TDto through the injected mapper. GetSingleAsync looks a row up
 * by its primary key and returns null when none exists, and GetAllAsync reads the whole table.
 * Subclasses may override both and reuse ConvertToContract for their own queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MelviTra.Contracts.Core.DataModel;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Contracts;

namespace MyTV.DataModel.Queries
{
	/// <summary>
	/// Base for queries that read TDao records as TDto objects.
	/// </summary>
	public abstract class BaseQuery<TDto, TDao> : IQuery<TDto>
		where TDto : class, IDataTransferObject
		where TDao : class, IDataAccessObject, new()
	{
		private readonly IMapper mapper;
		private readonly IDatabaseManager databaseManager;

		protected BaseQuery(IMapper mapper, IDatabaseManager databaseManager)
		{
			this.mapper = mapper;
			this.databaseManager = databaseManager;
		}

		public virtual async Task<TDto> GetSingleAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
		{
			var dbEntity = await databaseManager.GetReadConnection().FindAsync<TDao>(id).ConfigureAwait(false);
			return dbEntity == null ? null : ConvertToContract(dbEntity);
		}

		public virtual async Task<IEnumerable<TDto>> GetAllAsync(CancellationToken cancellationToken = default(CancellationToken), bool recursive = false)
		{
			var dbEntities = await databaseManager.GetReadConnection().Table<TDao>().ToListAsync().ConfigureAwait(false);
			return ConvertToContractList(dbEntities);
		}

		protected TDto ConvertToContract(TDao dbEntity)
		{
			return mapper.Map<TDto>(dbEntity);
		}

		protected TDto[] ConvertToContractList(IEnumerable<TDao> dbEntities)
		{
			// Built into an array so each row is mapped once, here, and not again each time the
			// caller enumerates; an empty input gives an empty array.
			return dbEntities.Select(ConvertToContract).ToArray();
		}
	}
}
