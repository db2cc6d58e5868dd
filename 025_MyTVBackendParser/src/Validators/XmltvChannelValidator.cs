using System.Runtime.CompilerServices;
using MyTV.Backend.DataModel;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser.Validators
{
    public partial class XmltvChannelValidator : IXmltvChannelValidator
    {
    }
}
