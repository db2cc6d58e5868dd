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
        /// <summary>
        /// The split container of the VOD screens: MyTV has no paged header to follow, so it adds
        /// nothing when it appears.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();
        }
    }
}
