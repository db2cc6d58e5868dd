using System.Collections.Generic;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Takes the list of free entries and returns the chosen one.
    /// </summary>
    public class FreeIptvViewModel : MvxNavigationViewModel<IList<FreeIptvEntry>, FreeIptvEntry>
    {
        public FreeIptvViewModel()
        {
            this.SelectCommand = new MvxCommand<FreeIptvEntry>(entry => this.NavigationService.Close(this, entry));
        }

        public IList<FreeIptvEntry> Entries { get; private set; }

        /// <summary>
        /// Closes with the chosen entry.
        /// </summary>
        public IMvxCommand<FreeIptvEntry> SelectCommand { get; }

		public override void Prepare(IList<FreeIptvEntry> parameter)
		{
			this.Entries = parameter;
		}

	}
}
