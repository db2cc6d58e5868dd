using System;
using System.Runtime.Serialization;
using MyTV.ServiceModel.Contracts;
using System.Net.Http;
using Newtonsoft.Json;
using MyTV.ServiceModel.DataTransferObjects;
using System.IO;
using MelviTra.ServiceModel.Core;
using ProtoBuf;

namespace MyTV.ServiceModel
{
    // B - BASE
    // -----------------------

    public abstract partial class BaseServiceModel : IDataTransferObject, IHttpServiceModelSerializer, IServiceModelSerializer, IEquatable<BaseServiceModel>
    {
        private Guid? _id;
        /// <summary>
        /// Id is marked ignored, so it is left out of data-contract serialization. A model sent
        /// that way carries no identity.
        /// </summary>
        [IgnoreDataMember]
        public Guid? Id { get => _id; set => _id = value; }

        // M - METHODS
        // -----------------------

        public void ProtobufSerialize(Stream stream)
        {
            // Writes this model to the stream in protobuf form. The stream is left open.
            Serializer.Serialize(stream, this);
        }
    }
}
