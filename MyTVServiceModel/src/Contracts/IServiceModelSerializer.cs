/*
 * Serializes a model either to a JSON string or as protobuf written into a caller's stream.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace MyTV.ServiceModel.Contracts
{
    public interface IServiceModelSerializer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        string JsonSerialize();

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ProtobufSerialize(Stream stream);
    }
}
