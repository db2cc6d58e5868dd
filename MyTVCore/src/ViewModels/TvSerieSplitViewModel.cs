/*
 * Navigation view model with no state or commands of its own; when its view appears, it only runs
 * the base appearing logic.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser;
using MyTV.ServiceModel;
using PropertyChanged;

namespace MyTV.Core.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class TvSerieSplitViewModel : MvxNavigationViewModel
    {
        #region Public overriden methods

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
        }

        #endregion
    }
}
