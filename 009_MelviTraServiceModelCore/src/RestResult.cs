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

        #region Public Properties

        /// <summary>
        /// Validity depends only on whether an error was assigned. The status code and result are
        /// ignored.
        /// </summary>
        public bool IsValid => _error is null;
        public TItem Result { set => _result = value; }
        public HttpStatusCode? HttpStatusCode { set => _httpStatus = value; }
        public TError Error { set => _error = value; }

        #endregion
    }
}
