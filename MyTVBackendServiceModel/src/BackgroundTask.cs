/*
 * Records a task's name, nullable process status and last modification time, serialized by data
 * contract and by protobuf under tags 1 to 3.
 */
namespace MyTV.Backend.ServiceModel
{
    using MyTV.Backend.Enums;
    using ProtoBuf;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    [ProtoContract]
    public class BackgroundTask
    {
        [DataMember]
        [ProtoMember(1)]
        public string TaskName { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public ProcessStatus? Status { get; set; }
        
        [DataMember]
        [ProtoMember(3)]
        public DateTime? LastModifiedDate { get; set; }
    }
}
