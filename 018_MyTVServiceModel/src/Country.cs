using System;
using System.Runtime.Serialization;
using MyTV.ServiceModel.Contracts;

namespace MyTV.ServiceModel
{
    // C - COUNTRY
    // -----------------------

    [DataContract]
    public class Country : BaseServiceModel, IHasLastModifiedDate
    {
        // F - FIELDS
        // -----------------------

        private string _code;
        private string _name;
        private string _displayName;

        /// <summary>
        /// The modification date is excluded from the data contract. Only Code, Name and
        /// DisplayName are serialized there.
        /// </summary>
        private DateTime? _lastModifiedDate;

        // P - PROPERTIES
        // -----------------------

        [DataMember]
        public string Code { set => _code = value; }

        [DataMember]
        public string Name { set => _name = value; }

        [DataMember]
        public string DisplayName { set => _displayName = value; }

        [IgnoreDataMember]
        public DateTime? LastModifiedDate { set => _lastModifiedDate = value; }
    }
}
