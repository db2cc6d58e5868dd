/*
 * An Error that also carries a string-keyed dictionary of message lists, serialized as Errors,
 * which HasErrorInformations inspects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace MyTV.ServiceModel
{
    // A - ADD CUSTOM EPG ERROR
    // -----------------------

    [DataContract]
    public class AddCustomEpgError : Error
    {
        // F - FIELDS
        // -----------------------

        private Dictionary<string, List<string>> _errors;

        // P - PROPERTIES
        // -----------------------

        [DataMember]
        public Dictionary<string, List<string>> Errors { get => _errors; set => _errors = value; }

        public override bool HasErrorInformations
        {
            // A key whose list is empty still counts, because only the presence of keys is
            // checked, not their contents.
            get => _errors != null && _errors.Any();
        }
    }
}
