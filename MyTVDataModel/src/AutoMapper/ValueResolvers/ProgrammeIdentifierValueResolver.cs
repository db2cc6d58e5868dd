using System.Globalization;
using AutoMapper;
using MyTV.ServiceModel;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    /// <summary>
    /// Builds the DbProgramme string value from the whole Programme.
    /// </summary>
    public class ProgrammeIdentifierValueResolver : IValueResolver<Programme, Dao.DbProgramme, string>
    {
        /// <summary>
        /// A programme is known by its channel's indexable name and its start, e.g.
        /// "bbcone|2024-05-01T20:00:00".
        /// </summary>
        public string Resolve(Programme source, Dao.DbProgramme destination, string destMember, ResolutionContext context)
        {
            return $"{source.IndexableName}|{source.StartDate.ToString("s", CultureInfo.InvariantCulture)}";
        }
    }
}
