using System.Runtime.Serialization;

namespace MyTV.ServiceModel
{
    // E - ERROR
    // -----------------------

    [DataContract]
    public class Error : BaseServiceModel
    {
        // F - FIELDS
        // -----------------------

        private string? _description;

        /// <summary>
        /// Description and Message are both nullable data members. A serialized error may carry
        /// either, both or neither.
        /// </summary>
        private string? _message;

        // P - PROPERTIES
        // -----------------------

        [DataMember]
        public string? Description { get => _description; set => _description = value; }

        [DataMember]
        public string? Message { get => _message; set => _message = value; }

        /// <summary>
        /// Returns true, if the returned message contains more than just a message. For instance in case of Validation errors etc.
        /// </summary>
        public virtual bool HasErrorInformations => false;
    }
}
