// Stand-in for MvvmCross's navigation service: written from the calls MyTV makes on it.
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel;

        Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>;

        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter parameter, IMvxBundle presentationValues = null, IMvxBundle navigationParameters = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>;

        Task<TResult> Navigate<TViewModel, TResult>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModelResult<TResult>;

        Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task<bool> Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default);

        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Builds each view model through IoC, prepares and initializes it, then hands it to the host's
    /// presenter. A view model with a result is awaited until it closes with that result.
    /// </summary>
    public partial class MvxNavigationService : IMvxNavigationService
    {
        public MvxNavigationService()
        {
        }

        protected IMvxViewPresenter Presenter => Mvx.IoCProvider.Resolve<IMvxViewPresenter>();

        public Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel =>
            this.Navigate(typeof(TViewModel), presentationBundle, cancellationToken);

        public async Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Prepare();
            viewModel.Prepare(param);
            return await this.ShowAsync(viewModel, presentationBundle).ConfigureAwait(false);
        }

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter parameter, IMvxBundle presentationValues = null, IMvxBundle navigationParameters = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Prepare();
            viewModel.Prepare(parameter);
            return await this.ShowForResultAsync<TResult>(viewModel, presentationValues, cancellationToken).ConfigureAwait(false);
        }

        public Task<TResult> Navigate<TViewModel, TResult>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModelResult<TResult>
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Prepare();
            return this.ShowForResultAsync<TResult>(viewModel, presentationBundle, cancellationToken);
        }

        public async Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Prepare();
            return await this.ShowAsync(viewModel, presentationBundle).ConfigureAwait(false);
        }

        public async Task<bool> Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModel = (IMvxViewModel<TParameter>)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Prepare();
            viewModel.Prepare(param);
            return await this.ShowAsync(viewModel, presentationBundle).ConfigureAwait(false);
        }

        public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default) =>
            this.Presenter.Close(viewModel);

        public async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            var closed = await this.Presenter.Close(viewModel).ConfigureAwait(false);
            // The result is set here even when the presenter reports that the close failed;
            // MvvmCross sets it only after a successful close and otherwise keeps the completion
            // source on the view model.
            viewModel.CloseCompletionSource?.TrySetResult(result);
            return closed;
        }

        protected async Task<bool> ShowAsync(IMvxViewModel viewModel, IMvxBundle presentationBundle)
        {
            // Initialize is awaited here before the presenter shows the view; MvvmCross starts
            // Initialize during the view model's lifecycle and keeps it as InitializeTask without
            // waiting, so there the view can appear while it still runs.
            await viewModel.Initialize().ConfigureAwait(false);
            return await this.Presenter.Show(new MvxViewModelInstanceRequest(viewModel, presentationBundle)).ConfigureAwait(false);
        }

        /// <summary>
        /// Shows the view model and returns the result it closes with.
        /// </summary>
        private async Task<TResult> ShowForResultAsync<TResult>(IMvxViewModelResult<TResult> viewModel, IMvxBundle presentationBundle, CancellationToken cancellationToken)
        {
            viewModel.CloseCompletionSource = new TaskCompletionSource<object>();
            await this.ShowAsync(viewModel, presentationBundle).ConfigureAwait(false);
            using (cancellationToken.Register(() => viewModel.CloseCompletionSource.TrySetCanceled()))
            {
                return (TResult)await viewModel.CloseCompletionSource.Task.ConfigureAwait(false);
            }
        }
    }
}

namespace MvvmCross.Views
{
    /// <summary>
    /// The host's side of navigation: it shows and closes the views of view models.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);
        Task<bool> Close(IMvxViewModel viewModel);
    }
}
