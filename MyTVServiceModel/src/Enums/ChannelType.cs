/*
 * Three channel kinds with implicit values 0 to 2; Live is default.
 */
namespace MyTV.ServiceModel.Enums
{
    public enum ChannelType
    {
        Live,
        Vod,
        TvSerie
    }
}
