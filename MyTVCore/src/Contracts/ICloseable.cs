/*
 * Exposes a close command; AddPlaylistCodeViewModel's closes itself through navigation.
 */
using MvvmCross.Commands;

namespace MyTV.Core.Contracts
{
	public interface ICloseable
	{
		IMvxCommand CloseCommand { get; }
	}
}
