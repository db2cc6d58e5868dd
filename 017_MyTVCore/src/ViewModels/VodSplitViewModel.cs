using MelviTra.NotificationService.Core.Extensions;
using MelviTra.NotificationService.Core.Interfaces;
using MoreLinq;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
    public partial class VodSplitViewModel : MvxNavigationViewModel
    {
        public override void ViewAppearing()
        {
            // Runs on every appearance, and C# events call a handler once per subscription, so
            // each appearance adds another call.
            TvHeaderViewModel.OnPageChanged += HeaderViewModel_OnPageChanged;

            base.ViewAppearing();
        }
    }
}
