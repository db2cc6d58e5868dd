using MvvmCross.Platforms.Ios.Views;
using MvvmCross.ViewModels;
using UIKit;

namespace MelviTra.Components.iOS.Controllers
{
    public abstract class BaseKeyboardViewController<TModel> : MvxViewController<TModel>
        where TModel : class, IMvxViewModel
    {
        #region Methods

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Keyboard show and hide events both go to the same handler.
            UIKeyboard.Notifications.ObserveWillShow(OnKeyboardNotification);
            UIKeyboard.Notifications.ObserveWillHide(OnKeyboardNotification);
        }

        void OnKeyboardNotification(object sender, UIKeyboardEventArgs eventArgs)
        {
            // The observers are app-wide, so events can arrive when this view is not loaded. The
            // handler returns early in that case.
            if (!IsViewLoaded)
                return;
        }

        #endregion
    }
}
