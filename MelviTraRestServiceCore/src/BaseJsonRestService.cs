/*
 * Turns an HTTP response whose body is JSON into a RestResult for the request flow of
 * BaseRestService. The body is read as text, then deserialized into TItem on a success status code
 * or into TError otherwise, with two date converters registered. A body that Newtonsoft cannot
 * parse is not thrown to the caller; it comes back as a result flagged with an error token and the
 * parser's message.
 */
using System;
using System.Buffers;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.RestService;
using MelviTra.RestService.Core.Converters;
using MelviTra.ServiceModel.Core;
using Flurl.Http.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace MelviTra.RestService.Core
{
    public abstract class BaseJsonRestService : BaseRestService
    {
        private readonly IRestServiceConfig config;
        private readonly ILogger logger;

        protected BaseJsonRestService(
            IHttpClientFactory clientFactory,
            IRestServiceConfig config,
            IRestServiceHttpClientCustomizer httpClientCustomizer,
            ILoggerFactory loggerFactory
        ) : base(clientFactory, config, httpClientCustomizer, loggerFactory)
        {
            this.config = config;
            logger = loggerFactory.CreateLogger(GetType());
        }

        protected override async Task<RestResult<TItem, TError>> ParseResultAsync<TItem, TError>(
            HttpResponseMessage response,
            CancellationToken token = new CancellationToken()
        )
        {
            // The body is read before the try, so a failure while reading it is not a
            // JsonException and propagates instead of becoming a VALIDATION_FAILED result.
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            var restResult = new RestResult<TItem, TError>();

            try
            {
                // Settings are built anew on every call. Ignoring missing members lets the server
                // send fields the model lacks, and ignoring nulls leaves those properties at their
                // defaults instead of assigning null.
                var jsonSerializerSettings = new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore
                };
                // Newtonsoft uses the first converter in this list whose CanConvert accepts the
                // target type, and both converters derive from DateTimeConverterBase, so this
                // order decides which one reads a DateTime member that has no converter of its
                // own.
                jsonSerializerSettings.Converters.Add(new UnixTimestampConverter());
                jsonSerializerSettings.Converters.Add(new DateTimeIsoConverter());

                // Any 2xx status selects TItem. Every other status is read as TError, including a
                // 401 handed over by BaseRestService when no new token was obtained.
                if (response.IsSuccessStatusCode)
                {
                    restResult.Result = JsonConvert.DeserializeObject<TItem>(content, jsonSerializerSettings);
                }
                else
                {
                    restResult.Error = JsonConvert.DeserializeObject<TError>(content, jsonSerializerSettings);
                }
            }
            catch (JsonException ex)
            {
                logger.LogError(ex, "Failed to parse response");
                // Neither Result nor Error is set in this case, so HasErrorToken and ErrorToken
                // are what tell a malformed body apart from a server error.
                restResult.HasErrorToken = true;
                restResult.ErrorToken = "VALIDATION_FAILED";
                restResult.ErrorMessage = ex.Message;
            }

            return restResult;
        }
    }
}
