/*
 * Combines the MvvmCross iOS presenter and view-creation contracts and adds a read-write window
 * property.
 */
using MvvmCross.Platforms.Ios.Presenters;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.Presenters;
using UIKit;

namespace Components.iOS.Contracts
{
    public interface IMvxIosExtensionViewPresenter : IMvxIosViewPresenter, IMvxViewPresenter, IMvxCanCreateIosView
    {
        UIWindow Window { get; set; }
    }
}
