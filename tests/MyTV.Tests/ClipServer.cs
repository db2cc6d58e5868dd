/*
 * Serves a byte array as a clip on a loopback port, and builds a WAV tone to serve. The
 * constructor binds an HttpListener and starts ServeAsync without awaiting it. That loop accepts
 * requests until Dispose closes the listener, and hands each request to Answer on its own task.
 * Answer gives 404 off the clip path, streams a live clip chunked, and otherwise serves from the
 * start of any byte range.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace MyTV.Tests
{
    /// <summary>
    /// Serves one clip at /clip.wav on 127.0.0.1, with byte ranges so the player can seek; a live
    /// clip as a stream that tells no size, so the player finds no length.
    /// </summary>
    internal sealed class ClipServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly byte[] clip;
        private readonly bool live;

        public ClipServer(byte[] clip, bool live = false)
        {
            this.clip = clip;
            this.live = live;
            // The system picks the port and releases it, and the listener then binds it.
            var port = AppHost.FreePort();
            this.Uri = new Uri($"http://127.0.0.1:{port}/clip.wav");
            this.listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            this.listener.Start();
            _ = this.ServeAsync();
        }

        public Uri Uri { get; }

        /// <summary>
        /// A mono 8 kHz 8-bit WAV of a 440 Hz tone.
        /// </summary>
        public static byte[] Wav(int seconds)
        {
            const int rate = 8000;
            var data = new byte[rate * seconds];
            for (var i = 0; i < data.Length; i++)
            {
                // 8-bit PCM is unsigned with silence at 128, so an amplitude of 40 keeps the tone
                // within 88 to 168.
                data[i] = (byte)(128 + 40 * Math.Sin(i * 2 * Math.PI * 440 / rate));
            }

            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size counts the 36 header bytes after it plus the samples: for Wav(2),
            // 16000 samples give 16036, and the file is 16044 bytes.
            writer.Write(36 + data.Length);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(rate);
            // The byte rate equals the sample rate because each sample is one byte on one channel,
            // which also makes the block align below 1.
            writer.Write(rate);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(data.Length);
            writer.Write(data);
            writer.Flush();
            return stream.ToArray();
        }

        public void Dispose() => this.listener.Close();

        private async Task ServeAsync()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // GetContextAsync throws once Dispose has closed the listener, and returning
                    // ends the loop.
                    return;
                }

                // Answering on another task lets the loop accept the next request while a long
                // write is still running.
                _ = Task.Run(() => this.Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                var response = context.Response;
                if (context.Request.Url.AbsolutePath != this.Uri.AbsolutePath)
                {
                    response.StatusCode = 404;
                    response.Close();
                    return;
                }

                if (this.live)
                {
                    // Chunked sending gives no Content-Length, so the player learns no size.
                    response.SendChunked = true;
                    response.OutputStream.Write(this.clip);
                    response.Close();
                    return;
                }

                var from = 0L;
                var range = context.Request.Headers["Range"];
                if (range != null && range.StartsWith("bytes="))
                {
                    // Only the range's start is read. For "bytes=1000-" on a 16044-byte clip this
                    // gives 206, Content-Range "bytes 1000-16043/16044", and 15044 bytes.
                    from = long.Parse(range.Substring(6).Split('-')[0]);
                    response.StatusCode = 206;
                    response.Headers["Content-Range"] = $"bytes {from}-{this.clip.Length - 1}/{this.clip.Length}";
                }

                response.Headers["Accept-Ranges"] = "bytes";
                response.ContentType = "audio/wav";
                response.ContentLength64 = this.clip.Length - from;
                response.OutputStream.Write(this.clip, (int)from, (int)(this.clip.Length - from));
                response.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
