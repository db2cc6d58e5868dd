using MvvmCross.Plugin.Messenger;

namespace MyTV.Core.Messages
{
	/// <summary>
	/// Published by the playlist retriever when a playlist has been stored, or could not be: Success
	/// tells which, TicketId names the shared playlist when it came by ticket.
	/// </summary>
	public class PlaylistCompletedMessage : MvxMessage
	{
		public PlaylistCompletedMessage(object sender) : base(sender)
		{
		}

		public bool Success { get; set; }

		public string TicketId { get; set; }
	}
}
