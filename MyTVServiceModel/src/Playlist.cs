/*
 * Represents one playlist: its name, ticket id, M3U address, sections and update frequency. Its
 * processing state, retrieve and modify dates, local path and password are marked
 * IgnoreDataMember. It implements ILockable and IHasLastModifiedDate. EntityUrn supplies a key
 * both before and after the playlist has an Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Contracts;

namespace MyTV.ServiceModel
{
    // P - PLAYLIST
    // -----------------------

    public class Playlist : BaseServiceModel, ILockable, IHasLastModifiedDate
    {
        // F - FIELDS
        // -----------------------

        private string _name;
        private string _ticketId;
        private string _m3UUrl;
        private IList<Section> _sections;
        private UpdateFrequency? _updateFrequency;
        private PlaylistProcessingState _playlistProcessingState;
        private DateTime? _lastRetrieveDate;
        private DateTime? _lastModifiedDate;
        private string _localPath;
        private string _password;

        // P - PROPERTIES
        // -------------------------

        public string Name { get => _name; set => _name = value; }

        public string TicketId { get => _ticketId; set => _ticketId = value; }

        public string M3UUrl { get => _m3UUrl; set => _m3UUrl = value; }

        /// <summary>
        /// Sections may be null, not only empty.
        /// </summary>
        public IList<Section>? Sections { get => _sections; set => _sections = value; }

        public UpdateFrequency? UpdateFrequency { get => _updateFrequency; set => _updateFrequency = value; }

        public string? EntityUrn
        {
            // With an Id set, the Guid's default hyphenated text is returned and the ticket id is
            // ignored. With a null Id, _ticketId is returned as is, and it may itself be null.
            get => Id.HasValue ? Id.ToString() : _ticketId;
        }

        [IgnoreDataMember]
        public PlaylistProcessingState PlaylistProcessingState { get => _playlistProcessingState; set => _playlistProcessingState = value; }

        [IgnoreDataMember]
        public DateTime? LastRetrieveDate { get => _lastRetrieveDate; set => _lastRetrieveDate = value; }

        [IgnoreDataMember]
        public DateTime? LastModifiedDate { get => _lastModifiedDate; set => _lastModifiedDate = value; }

        [IgnoreDataMember]
        public string? LocalPath { get => _localPath; set => _localPath = value; }

        [IgnoreDataMember]
        public string? Password { get => _password; set => _password = value; }
    }
}
