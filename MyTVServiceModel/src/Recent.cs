/*
 * Records a recent entry: an EntityUrn, an optional TimeSpan Position and an optional modification
 * time.
 */
using System;
using System.Runtime.CompilerServices;

namespace MyTV.ServiceModel
{
    /// <summary>
    /// Has no data-contract attributes. It declares LastModifiedDate but does not list
    /// IHasLastModifiedDate, so code typed against that interface cannot take it.
    /// </summary>
    public class Recent : BaseServiceModel
    {
        #region Private Variables

        private TimeSpan? position;
        private string entityUrn;
        private DateTime? lastModifiedDate;

        #endregion

        #region Public Properties

        /// <summary>
        /// Null means no position is stored, which differs from TimeSpan.Zero.
        /// </summary>
        public TimeSpan? Position
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => position;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => position = value;
        }

        public string EntityUrn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => entityUrn;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => entityUrn = value;
        }

        public DateTime? LastModifiedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lastModifiedDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => lastModifiedDate = value;
        }

        #endregion
    }
}
