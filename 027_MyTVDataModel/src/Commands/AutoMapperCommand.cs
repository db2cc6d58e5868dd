namespace MyTV.DataModel.Commands
{
    using System.Runtime.CompilerServices;
    using MelviTra.Contracts.Core.DataModel;
    using MelviTra.Extensions.NetStandard;
    using global::AutoMapper;
    using Microsoft.Extensions.Logging;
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
    }
}
