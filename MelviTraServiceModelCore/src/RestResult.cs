using System.Net;

namespace MelviTra.ServiceModel.Core
{
    /// <summary>
    /// Represent Rest Response Result.
    /// </summary>
    public class RestResult<TItem, TError>
    {
        TItem _result;
        HttpStatusCode? _httpStatus;
        TError _error;
        bool _hasErrorToken;
        bool _noInternetAccess;
        string _errorToken;
        string _errorMessage;

        #region Public Properties

        /// <summary>
        /// Validity depends only on whether an error was assigned. The status code and result are
        /// ignored.
        /// </summary>
        public bool IsValid => _error is null;
        public TItem Result { get => _result; set => _result = value; }
        public HttpStatusCode? HttpStatusCode { get => _httpStatus; set => _httpStatus = value; }
        public TError Error { get => _error; set => _error = value; }

        /// <summary>
        /// Set when the call failed before a reply could be read as TItem or TError. ErrorToken
        /// then says why, or NoInternetAccess is set when the server could not be reached.
        /// </summary>
        public bool HasErrorToken { get => _hasErrorToken; set => _hasErrorToken = value; }
        public bool NoInternetAccess { get => _noInternetAccess; set => _noInternetAccess = value; }
        public string ErrorToken { get => _errorToken; set => _errorToken = value; }
        public string ErrorMessage { get => _errorMessage; set => _errorMessage = value; }

        #endregion
    }
}
