/*
 * Splits a programme title into series name, season and episode.
 */
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser.Contracts
{
    public interface ISerieParser
    {
        Serie Parse(string title);
    }
}
