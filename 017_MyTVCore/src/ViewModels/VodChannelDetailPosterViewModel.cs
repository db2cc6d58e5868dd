using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.Backend.Enums;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using PropertyChanged;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Poster detail for an on-demand title, opened with a VodChannelDecorator as its navigation
    /// parameter.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class VodChannelDetailPosterViewModel : MvxNavigationViewModel<VodChannelDecorator>, ICloseable
    {
        #region Public Properties

        public VodChannelDecorator VodChannelDecorator { get; protected set; }

        /// <summary>
        /// Callers can assign the close command, but only this class can read it.
        /// </summary>
        public IMvxCommand CloseCommand { set; private get; }

        #endregion

        #region Public Overriden methods

        public override void Prepare(VodChannelDecorator parameter)
        {
        }

        #endregion
	}
}
