using MyTV.Backend.DataModel;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser
{
    public partial class XmltvProgrammeParser : IXmltvProgrammeParser
    {
        private readonly IXmltvProgrammeValidator validator;

        /// <summary>
        /// The validator is stored as given, with no null check made here.
        /// </summary>
        public XmltvProgrammeParser(IXmltvProgrammeValidator validator)
        {
            this.validator = validator;
        }
    }
}
