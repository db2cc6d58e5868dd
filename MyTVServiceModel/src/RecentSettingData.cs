/*
 * Holds two int counts of recents, one for live and one for VOD.
 */
using System.Runtime.CompilerServices;

namespace MyTV.ServiceModel
{
    /// <summary>
    /// Has no data-contract attributes and no base type.
    /// </summary>
    public class RecentSettingData
    {
        #region Private Variables

        private int liveNumberOfRecents;
        private int vodNumberOfRecents;

        #endregion

        /// <summary>
        /// No range check is made: both counts default to 0 and take negative values as given.
        /// </summary>
        public int LiveNumberOfRecents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => liveNumberOfRecents;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => liveNumberOfRecents = value;
        }

        public int VodNumberOfRecents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => vodNumberOfRecents;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => vodNumberOfRecents = value;
        }
    }
}
