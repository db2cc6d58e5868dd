using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser.Contracts
{
    public interface INameParser
    {
        /// <summary>
        /// Splits a channel name into its title, year, season and episode.
        /// </summary>
        NameResult Parse(string name);
    }
}
