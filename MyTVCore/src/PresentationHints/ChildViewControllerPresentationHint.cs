/*
 * Carries no data; ChildViewControllerPresentationHandler returns false, leaving it unhandled.
 */
using MvvmCross.ViewModels;

namespace MyTV.Core.PresentationHints
{
    public class ChildViewControllerPresentationHint : MvxPresentationHint
    {
    }
}
