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
		/// A search: its text, its scope (the inner view that shows it) and the playlists searched.
		/// </summary>
		public List<Playlist> Playlists { get; set; }
        public InnerViewType InnerViewType { get; set; }
        public string Query { get; set; }
	}
}
