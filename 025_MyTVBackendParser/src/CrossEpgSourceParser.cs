using MyTV.Backend.DataModel;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser
{
    public partial class CrossEpgSourceParser : ICrossEpgSourceParser
    {
    }
}
