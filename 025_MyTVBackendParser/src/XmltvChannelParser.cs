using MyTV.Backend.DataModel;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser
{
    public partial class XmltvChannelParser : IXmltvChannelParser
    {
        private readonly IXmltvChannelValidator validator;

        /// <summary>
        /// The validator is stored as given, with no null check made here.
        /// </summary>
        public XmltvChannelParser(IXmltvChannelValidator validator)
        {
            this.validator = validator;
        }
    }
}
