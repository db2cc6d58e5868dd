using MyTV.DataModel.Contracts;
using MyTV.DataModel.Dao;
using MyTV.DataModel.Specifications;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MyTV.DataModel.Commands
{
    public class PlaylistCommand : AutoMapperCommand<Playlist, DbPlaylist>, IPlaylistCommand
    {
        #region Instance references and properties

        private readonly IDatabaseManager databaseManager;

        #endregion

        #region Interface methods

        /// <summary>
        /// Playlists are matched by Url, not by Id. A playlist with a known Url and a new Id
        /// updates the existing record.
        /// </summary>
        public async Task Upsert(Playlist playlist)
        {
            var specification = new PlaylistUrlSpecification(playlist.Url);
            var daos = await databaseManager.ForSpecification(specification).ExecuteAsync();
            var dao = daos.FirstOrDefault();
            if (dao is null)
            {
                var dbPlaylist = mapper.Map<DbPlaylist>(playlist);
                await databaseManager.InsertRecord(dbPlaylist);

                return;
            }

            // Maps onto the fetched record, so any fields the map leaves alone keep their stored
            // values.
            dao = mapper.Map(playlist, dao);
            await databaseManager.UpdateRecord(dao);
        }

        /// <summary>
        /// An unknown playlistId returns quietly. The enum is stored as its int, so renumbering
        /// UpdateFrequency changes what stored rows mean.
        /// </summary>
        public async Task UpdateFrequency(UpdateFrequency frequency, Guid playlistId)
        {
            var specification = new IdentifierSpecification(playlistId.ToString());
            var daos = await databaseManager.ForSpecification(specification).ExecuteAsync(1);
            var dao = daos.FirstOrDefault();
            if (dao is null)
            {
                return;
            }

            dao.UpdateFrequency = (int)frequency;

            await databaseManager.UpdateRecord(dao);
        }

        /// <summary>
        /// Same rules as UpdateFrequency: an unknown id is a no-op, and the state is stored as an
        /// int.
        /// </summary>
        public async Task UpdateProcessingState(PlaylistProcessingState playlistProcessingState, Guid playlistId)
        {
            var specification = new IdentifierSpecification(playlistId.ToString());
            var daos = await databaseManager.ForSpecification(specification).ExecuteAsync(1);
            var dao = daos.FirstOrDefault();
            if (dao is null)
            {
                return;
            }

            dao.ProcessingState = (int)playlistProcessingState;

            await databaseManager.UpdateRecord(dao);
        }

        public async Task DeletePlaylist(Guid id)
        {
            var specification = new IdentifierSpecification(id.ToString());
            var daos = await databaseManager.ForSpecification(specification).ExecuteAsync();
            foreach(var dao in daos)
            {
                // Each matching playlist is removed before its link records are looked up by that
                // playlist's DataIdentifier.
                await databaseManager.RemoveRecord(BaseDao.DaoName, dao.DataIdentifier);

                var linkSpecification = new PlaylistLinkPlaylistIdSpecification(dao.DataIdentifier);
                var linkDaos = await databaseManager.ForSpecification(linkSpecification).ExecuteAsync();

                foreach (var item in linkDaos)
                {
                    await databaseManager.RemoveRecord(BaseDao.DaoName, item.DataIdentifier);
                }
            }
        }

        #endregion
    }
}
