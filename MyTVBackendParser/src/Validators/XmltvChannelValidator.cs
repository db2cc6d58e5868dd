using System.Runtime.CompilerServices;
using MyTV.Backend.DataModel;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser.Contracts;

namespace MyTV.Backend.Parser.Validators
{
    public partial class XmltvChannelValidator : IXmltvChannelValidator
    {
        private const int MaxIndexableNameLength = 128;
        private const int MaxNameLength = 512;
        private const int MaxPiconLength = 2048;

        /// <summary>
        /// Keeps a channel with an id and a name that fit their columns, and a picon, if any, that
        /// fits its own.
        /// </summary>
        public bool Validate(DbChannel channel)
            => !string.IsNullOrWhiteSpace(channel.IndexableName) && channel.IndexableName.Length <= MaxIndexableNameLength
                && !string.IsNullOrWhiteSpace(channel.Name) && channel.Name.Length <= MaxNameLength
                && (channel.Picon == null || channel.Picon.Length <= MaxPiconLength);
    }
}
