using MvvmCross.Plugin.Messenger;

namespace MyTV.Core.Messages
{
	/// <summary>
	/// Tells the screens that show loading progress whether the playlists are still loading.
	/// </summary>
	public class ResourceLoadingViewModelLoadMessage : MvxMessage
	{
		public ResourceLoadingViewModelLoadMessage(object sender) : base(sender)
		{
		}

		public bool Loading { get; set; }
	}
}
