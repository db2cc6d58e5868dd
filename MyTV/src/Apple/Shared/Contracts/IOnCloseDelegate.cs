/*
 * Declares two dismissal callbacks, each receiving the UIViewController concerned.
 */
using UIKit;

namespace MyTV.Apple.Shared.Contracts
{
    public interface IOnCloseDelegate
    {
        void WillDismissViewController(UIViewController viewController);
        void DidDismissViewController(UIViewController viewController);
    }
}
