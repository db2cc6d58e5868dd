/*
 * Holds one scheduled programme: its texts, its time window and local flags. Under the data
 * contract, IndexableName, Title, Subtitle, Summary, Language, StartDate and EndDate are
 * serialized. IsFavourite, LastModifiedDate and the two computed flags are marked ignored, and
 * Download carries no DataMember, so it is left out as well. IsCurrent and HasPassed are worked
 * out on each read from DateTime.Now and the stored window, and nothing is cached.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using MyTV.ServiceModel.Contracts;

namespace MyTV.ServiceModel
{
    [DataContract]
    public class Programme : BaseServiceModel, IHasLastModifiedDate
    {
        #region Private Variables

        private string indexableName;
        private string title;
        private string subtitle;
        private string summary;
        private string language;
        private DateTime startDate;
        private DateTime endDate;
        private bool isFavourite;
        private DateTime? lastModifiedDate;
        private DateTime? download;

        #endregion

        #region Public Properties

        [DataMember]
        public string IndexableName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => indexableName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => indexableName = value;
        }

        [DataMember]
        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => title;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => title = value;
        }

        [DataMember]
        public string Subtitle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => subtitle;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => subtitle = value;
        }

        [DataMember]
        public string Summary
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => summary;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => summary = value;
        }

        [DataMember]
        public string Language
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => language;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => language = value;
        }

        [DataMember]
        public DateTime StartDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => startDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => startDate = value;
        }

        [DataMember]
        public DateTime EndDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => endDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => endDate = value;
        }

        /// <summary>
        /// Ignored by the contract, so after a data-contract round trip it reads as false until set
        /// again.
        /// </summary>
        [IgnoreDataMember]
        public bool IsFavourite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isFavourite;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => isFavourite = value;
        }

        [IgnoreDataMember]
        public DateTime? LastModifiedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lastModifiedDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => lastModifiedDate = value;
        }

        /// <summary>
        /// When the programme was downloaded; only a downloaded programme has one.
        /// </summary>
        public DateTime? Download
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => download;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => download = value;
        }

        /// <summary>
        /// True from StartDate up to one minute before EndDate, both ends inclusive: for a 20:00 to
        /// 21:00 slot it is true at 20:59:00 and false at 20:59:30. DateTime comparison uses ticks
        /// and ignores DateTimeKind, so StartDate and EndDate must hold local times to match
        /// DateTime.Now.
        /// </summary>
        [IgnoreDataMember]
        public bool IsCurrent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => DateTime.Now >= StartDate && DateTime.Now <= EndDate.AddMinutes(-1);
        }

        /// <summary>
        /// Uses the same one-minute cut as IsCurrent, so from StartDate on exactly one of the two
        /// is true, and before StartDate both are false; at 20:59:30 in a 20:00 to 21:00 slot it is
        /// already true. An EndDate left at DateTime.MinValue makes AddMinutes(-1) throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        [IgnoreDataMember]
        public bool HasPassed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => DateTime.Now > EndDate.AddMinutes(-1);
        }

        #endregion
    }
}
