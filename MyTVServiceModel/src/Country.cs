/*
 * A country record whose code, name and display name form its data contract. LastModifiedDate is
 * kept out of that contract and is exposed through IHasLastModifiedDate, so it can be handled
 * alongside other dated models.
 */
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

        private DateTime? _lastModifiedDate;

        // P - PROPERTIES
        // -----------------------

        [DataMember]
        public string Code { get => _code; set => _code = value; }

        [DataMember]
        public string Name { get => _name; set => _name = value; }

        [DataMember]
        public string DisplayName { get => _displayName; set => _displayName = value; }

        [IgnoreDataMember]
        public DateTime? LastModifiedDate { get => _lastModifiedDate; set => _lastModifiedDate = value; }
    }
}
