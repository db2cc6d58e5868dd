/*
 * Defines the MvvmCross application class. The framework calls its Initialize override at startup,
 * which registers the start view model before any view is shown.
 */
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using MyTV.Core.Contracts;

namespace MyTV.Core
{
    public class App : MvxApplication
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Initialize()
        {
            // LandingViewModel is the first view model MvvmCross shows when the app starts.
            this.RegisterAppStart<ViewModels.LandingViewModel>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public App()
        {
        }
    }
}
