/*
 * Carries no data, so a presenter can react only to its type.
 */
using MvvmCross.ViewModels;

namespace MyTV.Core.PresentationHints
{
    public class ClearBackStackPresentationHint : MvxPresentationHint
    {
    }
}
