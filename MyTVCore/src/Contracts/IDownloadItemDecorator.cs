/*
 * Lets a decorator carry a settable DownloadItem; VodChannelDecorator implements it.
 */
using MyTV.ServiceModel;

namespace MyTV.Core.Contracts
{
	public interface IDownloadItemDecorator
	{
		DownloadItem DownloadItem { get; set; }
	}
}
