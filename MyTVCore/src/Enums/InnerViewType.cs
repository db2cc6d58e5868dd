namespace MyTV.Core.Enums
{
    /// <summary>
    /// Members take implicit values from zero in declaration order, so Tab1 is 0 and ShopView is
    /// 11. Inserting or reordering members renumbers every later one.
    /// </summary>
    public enum InnerViewType : int
    {
        /// <summary>
        /// Tab content for first tab
        /// </summary>
        Tab1,
        /// <summary>
        /// Tab content for second tab
        /// </summary>
        Tab2,
        /// <summary>
        /// Tab content for third tab
        /// </summary>
        Tab3,
        /// <summary>
        /// Tab content for fourth tab
        /// </summary>
        Tab4,
        /// <summary>
        /// Tab content for fifth tab
        /// </summary>
        Tab5,
        /// <summary>
        /// Top history index view
        /// </summary>
        TopHistoryIndexView,
        /// <summary>
        /// BoxReceiverAddView
        /// </summary>
        BoxReceiverAddView,
        /// <summary>
        /// ClientInfoView
        /// </summary>
        ClientInfoView,
        /// <summary>
        /// CategoriesView
        /// </summary>
        CategoriesView,
        /// <summary>
        /// EpgView
        /// </summary>
        EpgView,
        ChannelEpgView,
        /// <summary>
        /// ShopView
        /// </summary>
        ShopView,
        /// <summary>
        /// Inner view to show; the three search kinds cover live, VOD and series.
        /// </summary>
        ChannelList,
        EPGGrid,
        LiveSearch,
        VodSearch,
        TvSerieSearch
    }
}
