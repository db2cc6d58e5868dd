namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// VOD sections. It adds nothing to BaseSectionsViewModel.
    /// </summary>
    public class VodSectionsViewModel : BaseSectionsViewModel
    {
    }
}
