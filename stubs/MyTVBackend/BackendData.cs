// Part of the MyTV backend stand-in: the data files it serves from (Data/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MyTV.Backend.ServiceModel;
using Newtonsoft.Json;

namespace MyTV.Backend.StandIn
{
    public class BackendData
    {
        public BackendData(string folder)
        {
            this.Folder = folder;
            this.Countries = Read<Country[]>("countries.json");
            this.FreeIptvEntries = Read<FreeIptvEntry[]>("freeiptv.json");
            foreach (var entry in this.FreeIptvEntries)
            {
                entry.LocalPath = Path.Combine(folder, "FreeIptv", $"{entry.Country}-{entry.PlaylistName}.m3u");
            }

            this.Movies = Read<MovieEntry[]>("movies.json");
            this.TvShows = Read<TvShowEntry[]>("tvshows.json");
        }

        public string Folder { get; }
        public Country[] Countries { get; }
        public FreeIptvEntry[] FreeIptvEntries { get; }
        public MovieEntry[] Movies { get; }
        public TvShowEntry[] TvShows { get; }

        public string GuidePath => Path.Combine(this.Folder, "guide.xml");

        public string DemoPlaylistPath => Path.Combine(this.Folder, "demo.m3u");

        /// <summary>
        /// The file of a page or poster, or null when there is none of that name.
        /// </summary>
        public string FileIn(string subFolder, string fileName)
        {
            var path = Path.Combine(this.Folder, subFolder, Path.GetFileName(fileName));
            return File.Exists(path) ? path : null;
        }

        /// <summary>
        /// The movie of that name (any case), and of that year when one is given.
        /// </summary>
        public MovieEntry FindMovie(string name, int? year) =>
            this.Movies.FirstOrDefault(m => string.Equals(m.Name, name?.Trim(), StringComparison.OrdinalIgnoreCase)
                                            && (year == null || m.Year == year));

        /// <summary>
        /// The TV show of that name and year, when it has the season asked for.
        /// </summary>
        public TvShowEntry FindTvShow(string name, int? year, string season) =>
            this.TvShows.FirstOrDefault(s => string.Equals(s.Name, name?.Trim(), StringComparison.OrdinalIgnoreCase)
                                             && (year == null || s.Year == year)
                                             && (!int.TryParse(season, out var number) || (number >= 1 && number <= s.Info.NumberOfSeasons)));

        private T Read<T>(string fileName) =>
            JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(this.Folder, fileName)));
    }

    public class MovieEntry
    {
        public string Name { get; set; }
        public int? Year { get; set; }
        public string Poster { get; set; }
        public MovieInfo Info { get; set; }
    }

    public class TvShowEntry
    {
        public string Name { get; set; }
        public int? Year { get; set; }
        public string Poster { get; set; }
        public TvShowInfo Info { get; set; }
    }
}
