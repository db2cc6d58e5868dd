namespace MyTV.RestService
{
  /// <summary>
  /// The media types the rest service sends and the playlist types it knows.
  /// </summary>
  public static class MediaTypes
  {
    public static class Application
    {
      public const string Json = "application/json";
      public const string XMpegUrl = "application/x-mpegurl";
      public const string MpegUrl = "application/vnd.apple.mpegurl";
    }

    public static class Audio
    {
      public const string XMpegUrl = "audio/x-mpegurl";
      public const string MpegUrl = "audio/mpegurl";
    }

    /// <summary>
    /// M3U lists served as web pages or plain text.
    /// </summary>
    public static class Text
    {
      public const string HtmlM3U = "text/html";
      public const string PlainM3U = "text/plain";
    }
  }
}
