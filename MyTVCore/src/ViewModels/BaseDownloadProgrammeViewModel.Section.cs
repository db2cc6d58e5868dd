using MvvmCross.ViewModels;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base download programme view model class: the part the channel lists build on (a screen
    /// prepared with its section or playlist). Its download notifications stand in
    /// BaseDownloadProgrammeViewModel.cs.
    /// </summary>
    public abstract partial class BaseDownloadProgrammeViewModel<TParameter> : MvxNavigationViewModel<TParameter> where TParameter : class
    {
    }
}
