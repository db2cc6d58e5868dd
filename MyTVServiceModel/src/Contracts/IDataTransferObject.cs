/*
 * Joins the HTTP and JSON/protobuf serialization contracts with a settable, nullable Guid Id.
 */
using System;
using System.Runtime.CompilerServices;

namespace MyTV.ServiceModel.Contracts
{
    public interface IDataTransferObject : IHttpServiceModelSerializer
    {
        Guid? Id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
