// Stand-in for MvvmCross's navigation to a view model that returns a result and takes no
// parameter (IMvxNavigationService.Navigate<TViewModel, TResult>), written from MyTV's calls.
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Navigation
{
    public static class MvxNavigationServiceResultExtensions
    {
        /// <summary>
        /// Builds the view model through IoC, prepares, initializes and shows it as the navigation
        /// service does, and returns the result it closes with.
        /// </summary>
        public static async Task<TResult> Navigate<TViewModel, TResult>(this IMvxNavigationService navigationService, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModelResult<TResult>
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.CloseCompletionSource = new TaskCompletionSource<object>();
            viewModel.Prepare();
            await viewModel.Initialize().ConfigureAwait(false);
            await Mvx.IoCProvider.Resolve<IMvxViewPresenter>().Show(new MvxViewModelInstanceRequest(viewModel, presentationBundle)).ConfigureAwait(false);
            using (cancellationToken.Register(() => viewModel.CloseCompletionSource.TrySetCanceled()))
            {
                return (TResult)await viewModel.CloseCompletionSource.Task.ConfigureAwait(false);
            }
        }
    }
}
