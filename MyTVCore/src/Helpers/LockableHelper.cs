/*
 * Holds a separator string and a five-second tolerance as private constants.
 */
using MyTV.ServiceModel.Contracts;

namespace MyTV.Core.Helpers
{
	public static class LockableHelper
	{
		const string Separator = "|+|";
		const int ToleranceInSeconds = 5;
	}
}
