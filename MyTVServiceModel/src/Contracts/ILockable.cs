/*
 * Exposes only a read-only EntityUrn string for implementing types to supply.
 */
using System.Runtime.CompilerServices;

namespace MyTV.ServiceModel.Contracts
{
    public interface ILockable
    {
        string EntityUrn { [MethodImpl(MethodImplOptions.NoInlining)] get; }
    }
}
