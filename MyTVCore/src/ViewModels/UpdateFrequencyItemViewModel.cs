using MvvmCross.ViewModels;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// One row of the auto-reloading settings: an update frequency, and whether it is the chosen one.
    /// </summary>
    public interface IUpdateFrequencyItemViewModel
    {
        UpdateFrequency UpdateFrequency { get; }
        string Name { get; }
        bool IsSelected { get; }
    }

    public class UpdateFrequencyItemViewModel : MvxNotifyPropertyChanged, IUpdateFrequencyItemViewModel
    {
        private bool isSelected;

        public UpdateFrequencyItemViewModel(UpdateFrequency updateFrequency)
        {
            this.UpdateFrequency = updateFrequency;
        }

        public UpdateFrequency UpdateFrequency { get; }

        public string Name => this.UpdateFrequency.ToString();

        public bool IsSelected { get => this.isSelected; set => this.SetProperty(ref this.isSelected, value); }
    }
}
