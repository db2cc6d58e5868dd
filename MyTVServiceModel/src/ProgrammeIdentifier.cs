/*
 * Carries four programme fields, IndexableName, Title, StartDate and EndDate, under the same names
 * Programme serializes. It has none of Programme's other texts, flags or base type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace MyTV.ServiceModel
{
    /// <summary>
    /// Opt-in data contract: each of the four properties has a DataMember, so all four are
    /// serialized; unset strings stay null and unset dates stay DateTime.MinValue.
    /// </summary>
    [DataContract]
    public class ProgrammeIdentifier
    {
        #region Private Variables

        private string indexableName;
        private string title;
        private DateTime startDate;
        private DateTime endDate;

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

        /// <summary>
        /// No check requires StartDate to come before EndDate; any pair is accepted.
        /// </summary>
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

        #endregion
    }
}
