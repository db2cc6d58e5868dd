/*
 * Holds an entity URN's raw text, stored by a private constructor, next to get-only Id, Value and
 * Type properties; instances can only be created inside the class.
 */
using System;
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;

namespace MyTV.ServiceModel
{
    public class EntityUrn
    {
        private readonly string rawValue;

        private EntityUrn(string rawValue)
        {
            this.rawValue = rawValue;
        }

        // P - PROPERTIES
        // --------------------

        [IgnoreDataMember]
        public Guid? Id { get; }
        public string Value { get; }
        public Type Type { get; }

        // E - ENUMS
        // -----------------------

        private enum EntityUrnValueType
        {
            Guid,
            Value
        }
    }
}
