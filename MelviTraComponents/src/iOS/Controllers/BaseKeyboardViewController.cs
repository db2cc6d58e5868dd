/*
 * Base view controller that subscribes to keyboard will-show and will-hide notifications once its
 * view loads and releases both subscriptions when it is disposed. Both notifications go to one
 * handler, which returns early while the view is not loaded.
 */
using Foundation;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.ViewModels;
using UIKit;

namespace MelviTra.Components.iOS.Controllers
{
    public abstract class BaseKeyboardViewController<TModel> : MvxViewController<TModel>
        where TModel : class, IMvxViewModel
    {
        NSObject willShowObserver;
        NSObject willHideObserver;

        #region Methods

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            willShowObserver = UIKeyboard.Notifications.ObserveWillShow(OnKeyboardNotification);
            willHideObserver = UIKeyboard.Notifications.ObserveWillHide(OnKeyboardNotification);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null-conditional calls cover a controller disposed before ViewDidLoad ran,
                // and nulling each token keeps a second dispose from touching it again.
                willShowObserver?.Dispose();
                willShowObserver = null;
                willHideObserver?.Dispose();
                willHideObserver = null;
            }
            base.Dispose(disposing);
        }

        void OnKeyboardNotification(object sender, UIKeyboardEventArgs eventArgs)
        {
            if (!IsViewLoaded)
                return;
        }

        #endregion
    }
}
