// Stand-in for the MvvmCross navigation members AuthenticatorNavigationService calls: the request
// for a new view model with its parameter, and ApplyRequest, written from that call.
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// Asks for a new view model of type TViewModel, prepared with the parameter it carries.
    /// </summary>
    public class MvxViewModelInstanceRequest<TViewModel> : MvxViewModelRequest where TViewModel : IMvxViewModel
    {
        public MvxViewModelInstanceRequest(object parameter)
            : base(typeof(TViewModel))
        {
            this.Parameter = parameter;
        }

        public object Parameter { get; }
    }
}

namespace MvvmCross.Navigation
{
    public partial class MvxNavigationService
    {
        /// <summary>
        /// Builds the requested view model through IoC, prepares it (with the request's parameter,
        /// if it takes one), initializes and shows it as Navigate does, and returns it.
        /// </summary>
        protected async Task<TViewModel> ApplyRequest<TViewModel>(MvxViewModelRequest request, IMvxBundle presentationBundle, CancellationToken cancellationToken)
            where TViewModel : IMvxViewModel
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(request.ViewModelType);
            viewModel.Prepare();
            if (request is MvxViewModelInstanceRequest<TViewModel> instanceRequest)
            {
                request.ViewModelType.GetInterfaces()
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxViewModel<>))
                    ?.GetMethod(nameof(IMvxViewModel<object>.Prepare))
                    .Invoke(viewModel, new[] { instanceRequest.Parameter });
            }

            await this.ShowAsync(viewModel, presentationBundle).ConfigureAwait(false);
            return viewModel;
        }
    }
}
