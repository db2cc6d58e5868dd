namespace MelviTra.ServiceModel.Core
{
    /// <summary>
	/// Error tokens a RestResult carries when no reply could be read.
    /// </summary>
    public static class ErrorCodes
    {
        public const string InternalServerError = "INTERNAL_SERVER_ERROR";
    }
}
