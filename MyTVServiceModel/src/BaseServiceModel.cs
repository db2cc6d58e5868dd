/*
 * Gives every service model a nullable Guid Id and shared ways to turn itself into payloads:
 * Protobuf into a caller's stream, JSON through Json.NET, and HTTP content wrappers built on those
 * two. Equality falls back on the Id, so subclasses can add their own comparisons.
 */
using System;
using System.Runtime.Serialization;
using MyTV.ServiceModel.Contracts;
using System.Net.Http;
using Newtonsoft.Json;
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
        [IgnoreDataMember]
        public Guid? Id { get => _id; set => _id = value; }

        // M - METHODS
        // -----------------------

        public void ProtobufSerialize(Stream stream)
        {
            Serializer.Serialize(stream, this);
        }

        public string JsonSerialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public StringContent StringContentSerialize()
        {
            return new StringContent(JsonSerialize(), System.Text.Encoding.UTF8, "application/json");
        }

        public StreamContent StreamContentSerialize(Stream stream)
        {
            // The model is written to the stream, which is then sent from its start.
            ProtobufSerialize(stream);
            // Setting Position needs a seekable stream; without the rewind the content would start
            // after the written bytes and send nothing.
            stream.Position = 0;

            var content = new StreamContent(stream);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-protobuf");
            return content;
        }

        /// <summary>
        /// Models without an Id equal only themselves: two new models with a null Id compare false,
        /// while two copies loaded with the same Id compare true.
        /// </summary>
        public bool Equals(BaseServiceModel other)
        {
            // Two models are the same record when they carry the same Id.
            return other != null && (ReferenceEquals(this, other) || (_id.HasValue && _id == other.Id));
        }
    }
}
