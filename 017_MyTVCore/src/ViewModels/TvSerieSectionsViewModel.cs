using System.Collections.Defaults;
using MoreLinq;
using MvvmCross.Commands;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;
using MelviTra.Exceptions;
using PropertyChanged;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Series section overview. All behaviour comes from BaseSectionsViewModel.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class TvSerieSectionsViewModel : BaseSectionsViewModel
    {
    }
}
