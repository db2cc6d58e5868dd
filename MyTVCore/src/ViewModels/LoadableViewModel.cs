using MvvmCross.ViewModels;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// The loading state of a list screen: whether it has items to show, or its empty layout.
    /// </summary>
    public class LoadableViewModel : MvxNotifyPropertyChanged
    {
        private bool hasItems;

        public bool HasItems
        {
            get => hasItems;
            set => SetProperty(ref hasItems, value);
        }
    }
}
