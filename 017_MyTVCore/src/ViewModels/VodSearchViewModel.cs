using MyTV.Core.Decorators;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// VOD search. All behaviour comes from BaseSearchViewModel typed to VodChannelDecorator.
    /// </summary>
    public class VodSearchViewModel : BaseSearchViewModel<VodChannelDecorator>
    {
    }
}
