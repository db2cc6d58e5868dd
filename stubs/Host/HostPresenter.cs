// Stand-in for the phone's view presenter: with no screens, it keeps the stack of view models
// that navigation shows and runs their view lifecycle as a view would.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MyTV.Host
{
    public class HostPresenter : IMvxViewPresenter
    {
        private readonly List<IMvxViewModel> stack = new List<IMvxViewModel>();

        /// <summary>
        /// Raised with each view model as its screen is shown.
        /// </summary>
        public event EventHandler<IMvxViewModel> Shown;

        /// <summary>
        /// The screens open now, the first shown first.
        /// </summary>
        public IReadOnlyList<IMvxViewModel> Stack
        {
            get
            {
                lock (this.stack)
                {
                    return this.stack.ToArray();
                }
            }
        }

        public Task<bool> Show(MvxViewModelRequest request)
        {
            var viewModel = ((MvxViewModelInstanceRequest)request).ViewModelInstance;
            lock (this.stack)
            {
                this.stack.Add(viewModel);
            }

            viewModel.ViewCreated();
            this.Shown?.Invoke(this, viewModel);
            viewModel.ViewAppearing();
            viewModel.ViewAppeared();
            return Task.FromResult(true);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            lock (this.stack)
            {
                if (!this.stack.Remove(viewModel))
                {
                    return Task.FromResult(false);
                }
            }

            viewModel.ViewDisappearing();
            viewModel.ViewDisappeared();
            viewModel.ViewDestroy();
            return Task.FromResult(true);
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint) => Task.FromResult(true);
    }
}
