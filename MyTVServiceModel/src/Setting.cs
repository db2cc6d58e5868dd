/*
 * Pairs a SettingType with an untyped SettingData payload and an optional modification time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.ServiceModel
{
    public class Setting : BaseServiceModel, IHasLastModifiedDate
    {
        #region Private Variables

        private object settingData;
        private SettingType settingType;
        private DateTime? lastModifiedDate;

        #endregion

        #region Public Properties

        /// <summary>
        /// Typed as object, so readers must check or cast the run-time type; nothing here ties a
        /// SettingType to a payload type.
        /// </summary>
        [DataMember]
        public object SettingData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => settingData;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => settingData = value;
        }

        /// <summary>
        /// Left unset, it reads as Streaming, the enum's 0 value.
        /// </summary>
        [DataMember]
        public SettingType SettingType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => settingType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => settingType = value;
        }

        /// <summary>
        /// Fulfils IHasLastModifiedDate; it is marked ignored, so the data contract does not carry
        /// it.
        /// </summary>
        [IgnoreDataMember]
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
