/*
 * Lets callers read and set a nullable last-modified time on any implementing model.
 */
using System;
using System.Runtime.CompilerServices;

namespace MyTV.ServiceModel.Contracts
{
    public interface IHasLastModifiedDate
    {
        DateTime? LastModifiedDate { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
