// Stand-in for 010_MyTV's IosIoCRegistry: registers the phone's services, as stand-ins, where
// the iOS registry registers the native ones.
using Acr.UserDialogs;
using MvvmCross.IoC;
using MyTV.Core;

namespace MyTV.Host
{
    public class HostIoCRegistry : IoCRegistry
    {
        public override void RegisterNative(IMvxIoCProvider iocProvider)
        {
            iocProvider.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);
        }
    }
}
