/*
 * Declares an empty public class whose only member is a constructor that the JIT never inlines.
 */
using System.Runtime.CompilerServices;

namespace MelviTra.PushService.Core
{
    public class PushTokenHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PushTokenHelper()
        {
        }
    }
}
