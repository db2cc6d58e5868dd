/*
 * Handles one kind of MvvmCross presentation hint asynchronously, returning a boolean.
 */
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace MyTV.Core.Contracts
{
	public interface IPresentationHandler<in TPresentationHint> where TPresentationHint : MvxPresentationHint
	{
		Task<bool> HandleAsync(TPresentationHint hint);
	}
}
