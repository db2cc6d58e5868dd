/*
 * Extends the JSON and protobuf contract with methods returning HTTP bodies: a StringContent, or a
 * StreamContent given a caller-supplied stream.
 */
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;

namespace MyTV.ServiceModel.Contracts
{
    public interface IHttpServiceModelSerializer : IServiceModelSerializer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        StringContent StringContentSerialize();

        [MethodImpl(MethodImplOptions.NoInlining)]
        StreamContent StreamContentSerialize(Stream stream);
    }
}
