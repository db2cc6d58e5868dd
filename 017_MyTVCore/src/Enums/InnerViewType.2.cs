namespace MyTV.Core.Enums
{
	/// <summary>
	/// Inner view to show; the three search kinds cover live, VOD and series.
	/// </summary>
	public enum InnerViewType
	{
		ChannelList,
		EPGGrid,
		LiveSearch,
		VodSearch,
		TvSerieSearch
	}
}
