using System.Threading.Tasks;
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

        /// <summary>
        /// Showing a child view controller is the platform presenter's work: nothing here presents
        /// it, so the hint is reported as not handled.
        /// </summary>
        public override Task<bool> HandleAsync(ChildViewControllerPresentationHint hint)
        {
            return Task.FromResult(false);
        }
    }
}
