using System;
using System.Runtime.CompilerServices;

namespace MelviTra.Player.Core
{
    /// <summary>
    /// Utils class to manage interop.
    /// </summary>
    internal static class MarshalUtils
    {
        /// <summary>
        /// This method performs interop and cleanup unamanged handles. 
        /// Be careful with the input options, current logic is not thread safe.
        /// </summary>
        /// <param name="interopCall">The interop call.</param>
        /// <param name="ptrs">The unamanged handles to clean up.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformInteropAndFree(Action interopCall, params IntPtr[] ptrs)
        {
            // The call runs first so the native side reads the buffers while they are still
            // allocated; if it throws, Free is never reached.
            interopCall();
            Free(ptrs);
        }

        /// <summary>
        /// Frees the specified unamanged handles.
        /// </summary>
        /// <param name="ptrs">The unamanged handles to clean up.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Free(params IntPtr[] ptrs)
        {
            // An empty array frees nothing.
            foreach (var ptr in ptrs)
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
        }
    }
}
