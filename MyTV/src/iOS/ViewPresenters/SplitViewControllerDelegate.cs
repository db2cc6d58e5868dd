/*
 * Declares a split view controller delegate that overrides none of the base callbacks.
 */
using MelviTra.Contracts.Apple.Views;
using MyTV.Core.ViewModels;
using UIKit;

namespace MyTV.iOS.ViewPresenters
{
    public class SplitViewControllerDelegate : UISplitViewControllerDelegate
    {
    }
}
