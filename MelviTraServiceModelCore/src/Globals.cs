using MvvmCross;
using MvvmCross.IoC;

namespace MelviTra.ServiceModel.Core
{
    /// <summary>
    /// App-wide access points for code that is not built through IoC, such as the jobs the job
    /// resolver creates.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// The IoC provider the app was set up with.
        /// </summary>
        public static IMvxIoCProvider Resolver => Mvx.IoCProvider;
    }
}
