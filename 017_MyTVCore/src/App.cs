using MelviTra.Contracts.Core.FileSystem;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using MyTV.Core.Contracts;
using MelviTra.Contracts.Core.ViewModels;
using MelviTra.Contracts.Core.ViewModels.Events;
using MelviTra.ServiceModel.Core.ViewModels;
using MelviTra.Contracts.Core.AppVersion;

namespace MyTV.Core
{
    /// <summary>
    /// MvvmCross application object for the shared core.
    /// </summary>
    public class App : MvxApplication
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Initialize()
        {
            // ViewModelController is the first view model MvvmCross shows when the app starts.
            this.RegisterAppStart<ViewModels.ViewModelController>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public App()
        {
        }
    }
}
