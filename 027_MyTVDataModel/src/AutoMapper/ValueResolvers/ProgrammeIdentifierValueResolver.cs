using MelviTra.ServiceModel.Extensions;
using AutoMapper;
using MyTV.ServiceModel;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    /// <summary>
    /// Builds the DbProgramme string value from the whole Programme.
    /// </summary>
    public class ProgrammeIdentifierValueResolver : IValueResolver<Programme, Dao.DbProgramme, string>
    {
    }
}
