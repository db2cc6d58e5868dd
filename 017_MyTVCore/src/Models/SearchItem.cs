using System.Collections.Generic;
using MvvmCross.Plugin.Messenger;
using MyTV.Core.Enums;
using MyTV.ServiceModel;

namespace MyTV.Core.Models
{
    public class SearchItem : MvxMessage
    {
        public SearchItem(object sender) : base(sender)
        {
        }

		/// <summary>
		/// The getters are private, so a publisher can set these values but only code inside
		/// SearchItem can read them.
		/// </summary>
		public List<Playlist> Playlists { set; private get; }
        public InnerViewType InnerViewType { set; private get; }
        public string Query { set; private get; }
	}
}
