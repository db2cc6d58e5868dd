/*
 * Carries no data, so a handler can react only to its type.
 */
using MvvmCross.ViewModels;

namespace MyTV.Core.PresentationHints
{
	public class AnimationPresentationHint : MvxPresentationHint
    {
    }
}
