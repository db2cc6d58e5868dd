/*
 * Screen given a list of free IPTV entries that closes with one entry as its result.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;
using MyTV.ServiceModel;

namespace MyTV.Core.ViewModels
{
    public class FreeIptvViewModel : MvxNavigationViewModel<IList<FreeIptvEntry>, FreeIptvEntry>
    {
		public override void Prepare(IList<FreeIptvEntry> parameter)
		{
			
		}

	}
}
