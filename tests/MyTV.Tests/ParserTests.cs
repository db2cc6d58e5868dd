/*
 * Covers the playlist and guide parsers. It checks resolving an M3U stream as Legacy or Plus, the
 * sections and channels each parser builds, legacy marker lines that name sections, and refusal of
 * headerless input. It also covers the XMLTV parser dropping entries its validators reject,
 * CrossEPG source lists, and the parsers that classify channels and split series titles. Text
 * wraps a string in a UTF-8 MemoryStream; in the first two tests one stream is passed to the type
 * resolver and then to the parser.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.Parser.Installers;
using Xunit;

namespace MyTV.Tests
{
    public class ParserTests
    {
        /// <summary>
        /// Titles made of symbol runs around a word are section markers, and their URL line does
        /// not become a channel. The channel before the first marker falls into "Unnamed", and a
        /// blank line between an EXTINF and its URL is tolerated.
        /// </summary>
        private const string LegacyPlaylist =
            "#EXTM3U\n" +
            "#EXTINF:-1,Intro Channel\n" +
            "http://127.0.0.1/intro.ts\n" +
            "#EXTINF:-1,- - - News - - -\n" +
            "http://127.0.0.1/marker\n" +
            "#EXTINF:-1, News One\n" +
            "http://127.0.0.1/news1.ts\n" +
            "#EXTINF:-1,#### Sport ####\n" +
            "http://127.0.0.1/marker\n" +
            "#EXTINF:-1,Sport One\n" +
            "\n" +
            "http://127.0.0.1/sport1.ts\n";

        /// <summary>
        /// Attributes decide section, index name, name and logo. A comma inside a quoted tvg-name
        /// must not end the attributes, and the entry with no attributes lands in "Ungrouped".
        /// </summary>
        private const string PlusPlaylist =
            "#EXTM3U\n" +
            "#EXTINF:-1 tvg-ID=\"news.one\" tvg-name=\"News One\" tvg-logo=\"http://127.0.0.1/n1.png\" group-title=\"News\",News One HD\n" +
            "http://127.0.0.1/news1.ts\n" +
            "#EXTINF:-1 tvg-name=\"Film, Two\" group-title=\"Movies\",Film, Two (2001)\n" +
            "http://127.0.0.1/film2.mp4\n" +
            "#EXTINF:-1 tvg-id=\"news.two\" group-title=\"News\",News Two\n" +
            "http://127.0.0.1/news2.ts\n" +
            "#EXTINF:-1,Loose Channel\n" +
            "http://127.0.0.1/loose.ts\n";

        private static Stream Text(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        [Fact]
        public async Task StartedAppReadsLegacyPlaylist()
        {
            using var host = await AppHost.StartAsync();
            var typeResolver = host.Resolve<IM3UTypeResolver>();
            var parserResolver = host.Resolve<IM3UParserResolver>();
            using var stream = Text(LegacyPlaylist);

            // The resolver and the parser share one stream here, so parsing only works if the
            // resolver leaves it readable from the start.
            Assert.True(typeResolver.TryResolve(stream, out var type));
            Assert.Equal(M3UType.Legacy, type);
            var sections = (await parserResolver.Resolve(type.Value).ParseAsync(stream)).ToList();

            Assert.Equal(new[] { "Unnamed", "News", "Sport" }, sections.Select(s => s.Name));
            Assert.Equal(new[] { 0, 1, 2 }, sections.Select(s => s.Order));
            Assert.Equal("Intro Channel", sections[0].Channels.Single().Name);
            var news = sections[1].Channels.Single();
            // NameRaw keeps the space after the comma, while Name is trimmed. IndexableName is
            // lower case without spaces: " News One" gives "newsone".
            Assert.Equal(("News One", " News One", "newsone", "http://127.0.0.1/news1.ts"), (news.Name, news.NameRaw, news.IndexableName, news.Url));
            Assert.Equal("http://127.0.0.1/sport1.ts", sections[2].Channels.Single().Url);
        }

        [Fact]
        public async Task StartedAppReadsPlusPlaylist()
        {
            using var host = await AppHost.StartAsync();
            var typeResolver = host.Resolve<IM3UTypeResolver>();
            var parserResolver = host.Resolve<IM3UParserResolver>();
            using var stream = Text(PlusPlaylist);

            Assert.True(typeResolver.TryResolve(stream, out var type));
            Assert.Equal(M3UType.Plus, type);
            var sections = (await parserResolver.Resolve(type.Value).ParseAsync(stream)).ToList();

            // Sections follow the order groups first appear; News Two joins News even though
            // Movies comes between them.
            Assert.Equal(new[] { "News", "Movies", "Ungrouped" }, sections.Select(s => s.Name));
            var news = sections[0].Channels;
            Assert.Equal(new[] { "News One", "News Two" }, news.Select(c => c.Name));
            Assert.Equal(new[] { 0, 1 }, news.Select(c => c.Order));
            // The index name comes from tvg-ID despite its capitals, and Name from tvg-name, while
            // NameRaw keeps the title after the comma.
            Assert.Equal(("news.one", "http://127.0.0.1/n1.png", "News One HD", "http://127.0.0.1/news1.ts"),
                (news[0].IndexableName, news[0].Logo, news[0].NameRaw, news[0].Url));
            var film = sections[1].Channels.Single();
            // With no tvg-id the film's index name is "ext". Its name comes from tvg-name with the
            // quoted comma kept, and it has no logo.
            Assert.Equal(("Film, Two", "Film, Two (2001)", "ext", null), (film.Name, film.NameRaw, film.IndexableName, film.Logo));
            Assert.Equal("Loose Channel", sections[2].Channels.Single().Name);
        }

        /// <summary>
        /// Repeated symbols around a word on both sides mark a section and are stripped from its
        /// name; a marker with no word left gives "Unnamed".
        /// </summary>
        [Theory]
        [InlineData("@@@@@@ UK @@@@@@", "UK")]
        [InlineData("====== DE ======", "DE")]
        [InlineData("+++ FR +++", "FR")]
        [InlineData("- ;- ;- ; IT - ;- ;- ;", "IT")]
        [InlineData("***** Movies *****", "Movies")]
        [InlineData("- - - - - -", "Unnamed")]
        public async Task LegacySectionMarkersNameTheirSection(string marker, string name)
        {
            // One marker followed by one channel, so the single section takes its name from the
            // marker.
            var playlist = $"#EXTM3U\n#EXTINF:-1,{marker}\nhttp://127.0.0.1/marker\n#EXTINF:-1,A\nhttp://127.0.0.1/a.ts\n";

            var section = (await new M3UParser().ParseAsync(Text(playlist))).Single();

            Assert.Equal(name, section.Name);
            Assert.Equal("http://127.0.0.1/a.ts", section.Channels.Single().Url);
        }

        [Fact]
        public async Task PlaylistWithoutHeaderIsRefused()
        {
            var body = "#EXTINF:-1 tvg-id=\"a\" group-title=\"G\",A\nhttp://127.0.0.1/a.ts\n";

            // Without the #EXTM3U header the resolver returns false and a null type; empty input
            // is refused as well.
            Assert.False(new M3UTypeResolver().TryResolve(Text(body), out var type));
            Assert.Null(type);
            Assert.False(new M3UTypeResolver().TryResolve(Text(string.Empty), out _));
            // Both parsers throw InvalidDataException on the same headerless body.
            await Assert.ThrowsAsync<InvalidDataException>(() => new M3UParser().ParseAsync(Text(body)));
            await Assert.ThrowsAsync<InvalidDataException>(() => new M3UPlusParser().ParseAsync(Text(body)));
        }

        [Fact]
        public void TypeResolverLooksAtAttributesNotTitles()
        {
            // Attribute-like words in the title after the comma do not count, so this stays
            // Legacy.
            var titleOnly = "#EXTM3U\n#EXTINF:-1,group-title tvg-logo\nhttp://127.0.0.1/a.ts\n";
            // A header attribute plus tvg-logo in the EXTINF make this Plus.
            var headerOnly = "#EXTM3U url-tvg=\"http://127.0.0.1/guide.xml\"\n#EXTINF:-1 tvg-logo=\"http://127.0.0.1/a.png\",A\nhttp://127.0.0.1/a.ts\n";

            Assert.True(new M3UTypeResolver().TryResolve(Text(titleOnly), out var legacy));
            Assert.Equal(M3UType.Legacy, legacy);
            Assert.True(new M3UTypeResolver().TryResolve(Text(headerOnly), out var plus));
            Assert.Equal(M3UType.Plus, plus);
        }

        [Fact]
        public async Task BackendReadsXmltvGuideAndDropsWhatValidatorsReject()
        {
            // The XMLTV parser is resolved from a service provider after ParsersInstaller has
            // registered the parsers.
            var services = new ServiceCollection();
            ParsersInstaller.Install(services);
            var parser = services.BuildServiceProvider().GetRequiredService<IXmltvParser>();
            // Start is 20:00 UTC tomorrow, so the one valid programme has not ended.
            var start = DateTime.UtcNow.Date.AddDays(1).AddHours(20);
            // Formats a UTC time as XMLTV's yyyyMMddHHmmss with a +0000 offset.
            string Time(DateTime t) => t.ToString("yyyyMMddHHmmss") + " +0000";
            // One valid channel and programme are mixed with entries that must be dropped. These
            // are a channel with no name, one with a 129-character id, a programme already ended,
            // one whose stop precedes its start, one with no title and one with no stop.
            var guide =
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<!DOCTYPE tv SYSTEM \"xmltv.dtd\">\n<tv>\n" +
                "<channel id=\"news.one\"><display-name lang=\"en\">News One</display-name><icon src=\"http://127.0.0.1/n1.png\"/></channel>\n" +
                "<channel id=\"nameless\"></channel>\n" +
                $"<channel id=\"{new string('x', 129)}\"><display-name>Too Long</display-name></channel>\n" +
                $"<programme start=\"{start:yyyyMMddHHmmss} +0100\" stop=\"{Time(start.AddHours(1))}\" channel=\"news.one\">" +
                "<title lang=\"en\">Evening News</title><sub-title>Part 1</sub-title><desc>Today.</desc><icon src=\"http://127.0.0.1/p.png\"/></programme>\n" +
                $"<programme start=\"{Time(DateTime.UtcNow.AddHours(-3))}\" stop=\"{Time(DateTime.UtcNow.AddHours(-2))}\" channel=\"news.one\"><title>Ended</title></programme>\n" +
                $"<programme start=\"{Time(start.AddHours(2))}\" stop=\"{Time(start.AddHours(1))}\" channel=\"news.one\"><title>Backwards</title></programme>\n" +
                $"<programme start=\"{Time(start)}\" stop=\"{Time(start.AddHours(1))}\" channel=\"news.one\"></programme>\n" +
                $"<programme start=\"{Time(start)}\" channel=\"news.one\"><title>No Stop</title></programme>\n" +
                "</tv>\n";

            var xmltv = await parser.ParseAsync(Text(guide));

            var channel = xmltv.Channels.Single();
            Assert.Equal(("news.one", "News One", "http://127.0.0.1/n1.png"), (channel.IndexableName, channel.Name, channel.Picon));
            var programme = xmltv.Programmes.Single();
            Assert.Equal(("news.one", "Evening News", "Part 1", "Today.", "en", "http://127.0.0.1/p.png"),
                (programme.IndexableName, programme.Title, programme.Subtitle, programme.Summary, programme.Language, programme.Thumbnail));
            // Its start was written as tomorrow 20:00 at +0100, which is 19:00 UTC, so StartDate
            // is one hour before start while the +0000 stop stays at 21:00.
            Assert.Equal(start.AddHours(-1), programme.StartDate);
            Assert.Equal(start.AddHours(1), programme.EndDate);
            // Parsed times come back with UTC kind.
            Assert.Equal(DateTimeKind.Utc, programme.StartDate.Kind);
        }

        [Fact]
        public async Task CrossEpgSourcesGiveTheirUrls()
        {
            var sources =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<sources>\n" +
                "<source type=\"gen_xmltv\" channels=\"http://127.0.0.1/channels.xml.gz\"><description>Guide A</description><url>http://127.0.0.1/a.xml.gz</url></source>\n" +
                "<source type=\"gen_xmltv\" channels=\"http://127.0.0.1/channels.xml.gz\"><description>Guide B</description><url>http://127.0.0.1/b.xml.xz</url></source>\n" +
                "</sources>\n";

            // Each source element becomes one entry, in document order.
            var entries = (await new CrossEpgSourceParser().ParseAsync(Text(sources))).ToList();

            Assert.Equal(new[] { "http://127.0.0.1/a.xml.gz", "http://127.0.0.1/b.xml.xz" }, entries.Select(e => e.ProgrammesUrl));
            // Vendor comes from the type attribute, ChannelsUrl from the channels attribute and
            // Description from the description element.
            Assert.Equal(("gen_xmltv", "http://127.0.0.1/channels.xml.gz", "Guide A"), (entries[0].Vendor, entries[0].ChannelsUrl, entries[0].Description));
        }

        /// <summary>
        /// In these rows /live/ paths and .m3u8 streams are live, and /movie/ paths and video
        /// files, in any case and with a query string, are VOD. A /series/ URL with a
        /// season-episode name is neither.
        /// </summary>
        [Theory]
        [InlineData("http://127.0.0.1/live/user/pass/1.ts", "BBC One", true, false)]
        [InlineData("http://127.0.0.1/hls/news.m3u8", "News", true, false)]
        [InlineData("http://127.0.0.1/movie/user/pass/2.mkv", "Alien (1979)", false, true)]
        [InlineData("http://127.0.0.1/films/alien.MP4?token=1", "Alien", false, true)]
        [InlineData("http://127.0.0.1/series/user/pass/3.mp4", "Dark.S02.E10.720p", false, false)]
        public void ChannelIsLiveFilmOrEpisodeByItsAddressAndName(string url, string name, bool isLive, bool isVod)
        {
            var channel = new MyTV.Backend.ServiceModel.Channel { Url = url, Name = name, NameRaw = name };

            // Both flags are compared as one tuple, so a row fails if either differs.
            Assert.Equal((isLive, isVod), (channel.IsLive, channel.IsVod));
        }

        /// <summary>
        /// Season and episode are read from S01E02, S02.E10 or 3x07. A title without them keeps its
        /// whole name with -1 for both and still counts as valid, and "S1" alone is not taken as a
        /// season.
        /// </summary>
        [Theory]
        [InlineData("Breaking Bad S01E02", "Breaking Bad", 1, 2)]
        [InlineData("Dark.S02.E10.720p", "Dark", 2, 10)]
        [InlineData("The Office - 3x07", "The Office", 3, 7)]
        [InlineData("News One HD", "News One HD", -1, -1)]
        [InlineData("BBC S1", "BBC S1", -1, -1)]
        public void SerieParserSplitsSeasonAndEpisode(string title, string name, int season, int episode)
        {
            var serie = new SerieParser().Parse(title);

            Assert.Equal((name, season, episode), (serie.Name, serie.Season, serie.Episode));
            Assert.True(serie.IsValid);
        }

        /// <summary>
        /// A year is found in parentheses or between dots, and every part is a string, null when
        /// absent. A title that is itself a number, "2012", stays the title.
        /// </summary>
        [Theory]
        [InlineData("The Matrix (1999)", "The Matrix", "1999", null, null)]
        [InlineData("Dark.2017.S01E03.720p", "Dark", "2017", "1", "3")]
        [InlineData("2012 (2009)", "2012", "2009", null, null)]
        [InlineData("Breaking Bad - S05E14", "Breaking Bad", null, "5", "14")]
        [InlineData("News One HD", "News One HD", null, null, null)]
        public void NameParserFindsTitleYearSeasonEpisode(string name, string title, string year, string season, string episode)
        {
            var result = new NameParser().Parse(name);

            Assert.Equal((title, year, season, episode), (result.Title, result.Year, result.Season, result.Episode));
        }
    }
}
