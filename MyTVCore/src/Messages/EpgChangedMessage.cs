using System;
using MvvmCross.Plugin.Messenger;

namespace MyTV.Core.Messages
{
	/// <summary>
	/// Published by the programme updater once a fetched guide is stored: for all channels, or for
	/// the channels of one section.
	/// </summary>
	public class EpgChangedMessage : MvxMessage
	{
		public EpgChangedMessage(object sender) : base(sender)
		{
		}

		public EpgChangedMessage(Guid sectionId) : base(sectionId)
		{
			SectionId = sectionId;
		}

		public Guid? SectionId { get; private set; }

		public bool Success { get; set; }
	}
}
