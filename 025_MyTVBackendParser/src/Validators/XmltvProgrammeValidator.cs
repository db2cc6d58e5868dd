using System.Runtime.CompilerServices;
using MyTV.Backend.DataModel;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser.Validators
{
    public partial class XmltvProgrammeValidator : IXmltvProgrammeValidator
    {
    }
}
