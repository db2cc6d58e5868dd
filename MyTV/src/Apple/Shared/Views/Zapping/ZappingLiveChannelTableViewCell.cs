/*
 * Subclasses the live channel table cell; its Setup override only runs the base setup.
 */
using MyTV.Apple.Views.Channels;

namespace MyTV.Apple.Shared.Views.Zapping
{
    public class ZappingLiveChannelTableViewCell : LiveChannelTableViewCell
    {
        protected override void Setup()
        {
            base.Setup();
        }
    }
}
