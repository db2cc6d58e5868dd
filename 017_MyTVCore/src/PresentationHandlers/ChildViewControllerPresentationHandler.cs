using MvvmCross.Base;
using MvvmCross.ViewModels;
using MyTV.Core.PresentationHints;

namespace MyTV.Core.PresentationHandlers
{
    /// <summary>
    /// The generic argument limits this handler to ChildViewControllerPresentationHint instances.
    /// </summary>
    public class ChildViewControllerPresentationHandler : BasePresentationHandler<ChildViewControllerPresentationHint>
    {
        public ChildViewControllerPresentationHandler()
        {
        }
    }
}
