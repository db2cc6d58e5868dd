/*
 * Models a named, ordered group of channels linked to a playlist, and counts as custom when
 * CustomSectionType is set. Only Order, Name and Channels are data members. Lock state, playlist
 * link, custom kind and modification time are marked ignored, and EntityUrn has no DataMember, so
 * it is left out as well. EntityUrn fulfils ILockable and LastModifiedDate fulfils
 * IHasLastModifiedDate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.ServiceModel
{
    [DataContract]
    public class Section : BaseServiceModel, IHasLastModifiedDate, ILockable
    {
        #region Private Variables

        private string entityUrn;
        private int order;
        private string name;
        /// <summary>
        /// Not created here, so Channels is null until a list is assigned.
        /// </summary>
        private IList<Channel> channels;
        private DateTime? lastModifiedDate;
        /// <summary>
        /// Separate from ILockable, which only exposes EntityUrn; this flag is not serialized.
        /// </summary>
        private bool isLocked;
        /// <summary>
        /// PlaylistId and Playlist are set independently, and nothing here keeps the two in step.
        /// </summary>
        private Guid? playlistId;
        private Playlist playlist;
        private CustomSectionType? customSectionType;

        #endregion

        public string EntityUrn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => entityUrn;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => entityUrn = value;
        }

        /// <summary>
        /// Any int is accepted, duplicates included; nothing here sorts channels or sections by it.
        /// </summary>
        [DataMember]
        public int Order
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => order;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => order = value;
        }

        [DataMember]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => name = value;
        }

        [DataMember]
        public IList<Channel> Channels
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => channels;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => channels = value;
        }

        [IgnoreDataMember]
        public DateTime? LastModifiedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lastModifiedDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => lastModifiedDate = value;
        }

        [IgnoreDataMember]
        public bool IsLocked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isLocked;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => isLocked = value;
        }

        [IgnoreDataMember]
        public Guid? PlaylistId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => playlistId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => playlistId = value;
        }

        [IgnoreDataMember]
        public Playlist Playlist
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => playlist;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => playlist = value;
        }

        [IgnoreDataMember]
        public CustomSectionType? CustomSectionType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => customSectionType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => customSectionType = value;
        }

        /// <summary>
        /// True for any set value, including Favourites, whose underlying value is 0; false only
        /// when CustomSectionType is null.
        /// </summary>
        [IgnoreDataMember]
        public bool IsCustom
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => CustomSectionType.HasValue;
        }
    }
}
