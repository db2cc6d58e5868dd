/*
 * Converts app records to stored rows for the command base through an injected AutoMapper mapper.
 * The base gets the same mapper and a logger whose category is the row type's name, such as
 * DbDownloadItem for download items.
 */
namespace MyTV.DataModel.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using MelviTra.Contracts.Core.DataModel;
    using global::AutoMapper;
    using Microsoft.Extensions.Logging;
    using MyTV.DataModel.Contracts;
    using MyTV.ServiceModel.Contracts;

    /// <summary>
    /// Command base that pairs an app record with a stored row type.
    /// </summary>
    public class AutoMapperCommand<TDto, TDao> : BaseCommand<TDto, TDao>
        where TDto : class, IDataTransferObject
        where TDao : class, IDataAccessObject, new()
    {
        /// <summary>
        /// Converts between TDto and TDao and is never reassigned.
        /// </summary>
        private readonly IMapper mapper;

        public AutoMapperCommand(IDatabaseManager databaseManager, IMapper mapper, ILoggerFactory loggerFactory, MvvmCross.Base.IMvxMainThreadAsyncDispatcher asyncDispatcher)
            : base(databaseManager, mapper, loggerFactory.CreateLogger(typeof(TDao).Name), asyncDispatcher)
        {
            this.mapper = mapper;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override TDao PopulateDbObject(TDto dto)
        {
            // Builds a new row from the map registered for this pair of types, so any member that
            // map ignores, such as Id in the section map, keeps its default value.
            return mapper.Map<TDao>(dto);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IEnumerable<TDao> PopulateDbObjects(IEnumerable<TDto> dto)
        {
            // Select is lazy: records are mapped only when the result is enumerated, and mapped
            // again on each enumeration.
            return dto.Select(mapper.Map<TDao>);
        }
    }
}
