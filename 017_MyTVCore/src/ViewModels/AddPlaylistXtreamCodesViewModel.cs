using Flurl;
using MyTV.Core.Contracts;
using MyTV.Core.Contracts.Services;
using MyTV.ServiceModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Add playlist Xtream Codes view model clas.
    /// </summary>
    public partial class AddPlaylistXtreamCodesViewModel : MvxNavigationViewModel, IMvxViewModelResult<Playlist>, ICloseable
    {
        /// <summary>
        /// Gets or sets the close completion source.
        /// </summary>
        /// <value>The close completion source.</value>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// Sets the base URL.
        /// </summary>
        /// <value>The base URL.</value>
        public string BaseUrl { private get; set; }

        /// <summary>
        /// Sets the username.
        /// </summary>
        /// <value>The username.</value>
        public string Username { private get; set; }

        /// <summary>
        /// Sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { private get; set; }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            // The text fields are filled only when a base URL was passed in. Username and password
            // are copied in the same step, even if they are empty.
            if (BaseUrl.HasValue())
            {
                BaseUrlTextString = BaseUrl;
                // Each value is set to null right after it is copied. This stops a later Prepare
                // without new values from overwriting what the user has since edited.
                BaseUrl = null;
                UsernameTextString = Username;
                Username = null;
                PasswordTextString = Password;
                Password = null;
            }
        }
    }
}
