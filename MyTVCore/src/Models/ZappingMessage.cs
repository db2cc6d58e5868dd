/*
 * Messenger message that passes a live channel decorator and a section from its sender to
 * subscribers.
 */
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MyTV.ServiceModel;

namespace MyTV.Core.Models
{
    public class ZappingMessage : MvxMessage
    {
        public ZappingMessage(object sender, LiveChannelDecorator liveChannelDecorator, Section section) : base(sender)
        {
            LiveChannelDecorator = liveChannelDecorator;
            Section = section;
        }

		/// <summary>
		/// Private setters, so only the constructor sets these and subscribers cannot change them.
		/// </summary>
		public LiveChannelDecorator LiveChannelDecorator { get; private set; }
		public Section Section { get; private set; }
	}
}
