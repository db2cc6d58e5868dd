// Stand-in for the phone's view presenter: with no screens, it keeps the stack of view models
// that navigation shows and runs their view lifecycle as a view would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MyTV.Host
{
    public class HostPresenter : IMvxViewPresenter
    {
        /// <summary>
        /// The view model whose view is appearing: what it shows then (its tabs, its inner views)
        /// stands inside its screen.
        /// </summary>
        private static readonly AsyncLocal<IMvxViewModel> Appearing = new AsyncLocal<IMvxViewModel>();

        private readonly List<IMvxViewModel> stack = new List<IMvxViewModel>();

        /// <summary>
        /// Each screen's covered views: those in sight when it was shown, which appear again when
        /// it closes.
        /// </summary>
        private readonly Dictionary<IMvxViewModel, List<IMvxViewModel>> covered = new Dictionary<IMvxViewModel, List<IMvxViewModel>>();

        private List<IMvxViewModel> inSight = new List<IMvxViewModel>();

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
                if (Appearing.Value == null)
                {
                    this.covered[viewModel] = this.inSight;
                    this.inSight = new List<IMvxViewModel>();
                }

                this.inSight.Add(viewModel);
            }

            viewModel.ViewCreated();
            this.Shown?.Invoke(this, viewModel);
            Appear(viewModel);
            return Task.FromResult(true);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            var uncovered = new List<IMvxViewModel>();
            lock (this.stack)
            {
                if (!this.stack.Remove(viewModel))
                {
                    return Task.FromResult(false);
                }

                if (this.covered.Remove(viewModel, out var beneath))
                {
                    uncovered = beneath.Where(this.stack.Contains).ToList();
                    this.inSight = uncovered.ToList();
                }
            }

            viewModel.ViewDisappearing();
            viewModel.ViewDisappeared();
            viewModel.ViewDestroy();
            // As on the phone, the screen beneath appears again, with the views inside it.
            uncovered.ForEach(Appear);
            return Task.FromResult(true);
        }

        private static void Appear(IMvxViewModel viewModel)
        {
            var outer = Appearing.Value;
            Appearing.Value = viewModel;
            viewModel.ViewAppearing();
            viewModel.ViewAppeared();
            Appearing.Value = outer;
        }
    }
}
