/*
 * Backs the poster screen for a VOD title. Prepare takes the decorator passed on navigation and
 * builds the close command. Until Prepare has run, the decorator and CloseCommand are null, and so
 * is PosterURL.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using PropertyChanged;

namespace MyTV.Core.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class VodChannelDetailPosterViewModel : MvxNavigationViewModel<VodChannelDecorator>, ICloseable
    {
        #region Public Properties

        public VodChannelDecorator VodChannelDecorator { get; protected set; }

        /// <summary>
        /// Closes the poster screen.
        /// </summary>
        public IMvxCommand CloseCommand { set; get; }

        /// <summary>
        /// The poster of the title shown.
        /// </summary>
        public string PosterURL => VodChannelDecorator?.PosterUrl;

        #endregion

        #region Public Overriden methods

        public override void Prepare(VodChannelDecorator parameter)
        {
            VodChannelDecorator = parameter;
            // Asks the navigation service to close this view model's own screen.
            CloseCommand = new MvxAsyncCommand(() => NavigationService.Close(this));
        }

        #endregion
	}
}
