/*
 * Names the three search scopes: Live, Movies and TvSerie.
 */
namespace MyTV.iOS.Views.Search
{
    internal enum SearchScopeType
    {
        Live,
        Movies,
        TvSerie
    }
}
