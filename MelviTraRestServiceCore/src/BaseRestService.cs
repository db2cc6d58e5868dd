/*
 * Sends authorized HTTP requests and hands each response to a derived class for parsing, through
 * three entry points: a multipart POST, a GET relative to the configured base URL, and a generic
 * request whose message the derived class builds. Each call creates and customizes a fresh
 * HttpClient, sets a bearer header from GetAccessTokenAsync and sends. Network failures become a
 * NoInternetAccess result, while cancellation is rethrown. On a 401, the shared unauthRetryCount
 * allows one NewAccessTokenRequiredAsync refresh followed by one recursive repeat of the same
 * call, and the parsed result of the last response is returned.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using Flurl.Http.Configuration;
using Microsoft.Extensions.Logging;

namespace MelviTra.RestService.Core
{
    public abstract class BaseRestService : IRestService
    {
        /// <summary>
        /// Read only by GetAsync, for the base URL.
        /// </summary>
        private readonly IRestServiceConfig config;
        private readonly IRestServiceHttpClientCustomizer httpClientCustomizer;
        private readonly ILogger logger;
        /// <summary>
        /// Flurl's factory: each request asks it for a new message handler and wraps that handler
        /// in a new HttpClient.
        /// </summary>
        private readonly IHttpClientFactory clientFactory;
        /// <summary>
        /// While this is zero, an unauthorized response may trigger a token refresh. It stays raised
        /// until that refresh and its repeated call are over, so each call refreshes at most once.
        /// </summary>
        private int unauthRetryCount;

        /// <summary>
        /// Builds the full request message for RequestAsync. Returning null makes RequestAsync
        /// answer with an InternalServerError result without sending anything.
        /// </summary>
        protected abstract HttpRequestMessage GetHttpRequestMessage<TRequest>(HttpMethod httpMethod, string apiUrl, TRequest request);
        /// <summary>
        /// Receives every sent response that is not repeated, success or failure, including a 401
        /// that is kept when no new token could be obtained.
        /// </summary>
        protected abstract Task<RestResult<TItem, TError>> ParseResultAsync<TItem, TError>(
            HttpResponseMessage response,
            CancellationToken token = new CancellationToken()
        ) where TItem : class;

        /// <summary>
        /// Called before every send, including the repeat after a refresh, so the repeat carries
        /// the new token only if this method now returns it.
        /// </summary>
        protected abstract Task<string> GetAccessTokenAsync(CancellationToken token = new CancellationToken());
        /// <summary>
        /// Asked once per 401 that is allowed to refresh. A null or empty result means no new
        /// token, so the 401 response is parsed and returned instead of being repeated.
        /// </summary>
        protected abstract Task<string> NewAccessTokenRequiredAsync(CancellationToken token = new CancellationToken());

        protected BaseRestService(
            IHttpClientFactory clientFactory,
            IRestServiceConfig config,
            IRestServiceHttpClientCustomizer httpClientCustomizer,
            ILoggerFactory loggerFactory
        )
        {
            this.clientFactory = clientFactory;
            this.config = config;
            this.httpClientCustomizer = httpClientCustomizer;
            logger = loggerFactory.CreateLogger(GetType());
        }

        public async Task<RestResult<TItem, TError>> PostAsync<TItem, TError>(
            string url,
            MultipartFormDataContent multipartContent,
            CancellationToken token = new CancellationToken()
        ) where TItem : class
        {
            // A fresh client per call, built from a new handler and then customized; nothing in
            // this class keeps or reuses it.
            var httpClient = clientFactory.CreateHttpClient(clientFactory.CreateMessageHandler());
            httpClientCustomizer.CustomizeHttpClient(httpClient);
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // The url is used exactly as given, unlike GetAsync, which prefixes the configured
            // base URL.
            using var requestMessage = new HttpRequestMessage(HttpMethod.Post, url);
            requestMessage.Content = multipartContent;
            await AddAuthorizationHeaderAsync(requestMessage, token).ConfigureAwait(false);

            HttpResponseMessage response;
            try
            {
                response = await httpClient.SendAsync(requestMessage, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is logged and rethrown rather than turned into a result; this
                // includes an HttpClient timeout, which HttpClient reports as a
                // TaskCanceledException.
                logger.LogWarning(ex,$"Operation canceled {requestMessage.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
                throw;
            }
            catch (Exception ex)
            {
                // Any other send failure, such as a DNS or connection error, becomes a result with
                // HasErrorToken and NoInternetAccess set and with no Result or Error.
                logger.LogError(ex,$"Network error {requestMessage.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
                return new RestResult<TItem, TError>
                {
                    HasErrorToken = true,
                    NoInternetAccess = true,
                };

            }

            // Trace of one expired token: the first 401 finds the counter at 0, raises it to 1 and
            // refreshes. The repeated call then sees 1, so a second 401 skips this block and is
            // parsed. The finally lowers the counter back to 0 afterwards.
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized && unauthRetryCount == 0)
            {
                logger.LogError($"Unauthorized {requestMessage.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
                unauthRetryCount++;
                try
                {
                    var newAccessToken = await NewAccessTokenRequiredAsync().ConfigureAwait(false);
                    if (string.IsNullOrEmpty(newAccessToken))
                    {
                        // No token was obtained, so the original 401 response is parsed as TError
                        // for the caller.
                        return await ParseResultAsync<TItem, TError>(response, token).ConfigureAwait(false);
                    }

                    // The old response is released before the repeat. The repeat sends the same
                    // url and multipart content, with a header rebuilt through
                    // GetAccessTokenAsync.
                    response.Dispose();
                    return await PostAsync<TItem, TError>(url, multipartContent, token).ConfigureAwait(false);
                }
                finally
                {
                    // The refresh and its repeat are over, so a later 401 may refresh again.
                    unauthRetryCount = 0;
                }
            }

            logger.LogInformation($"Response: {requestMessage.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
            // Non-401 statuses reach here, and so does a 401 met while a refresh is already in
            // progress; both go to the derived parser.
            return await ParseResultAsync<TItem, TError>(response, token).ConfigureAwait(false);
        }

        public async Task<RestResult<TItem, TError>> GetAsync<TItem, TError>(
            string apiUrl,
            CancellationToken token = new CancellationToken()
        ) where TItem : class
        {
            var httpClient = clientFactory.CreateHttpClient(clientFactory.CreateMessageHandler());
            httpClientCustomizer.CustomizeHttpClient(httpClient);
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // The address is a plain string concatenation of config.BaseUrl and apiUrl, so no
            // slash is inserted between them. A result that is not a valid absolute URI makes the
            // Uri constructor throw before anything is sent.
            using var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(config.BaseUrl + apiUrl)
            };
            await AddAuthorizationHeaderAsync(request, token).ConfigureAwait(false);

            HttpResponseMessage response;
            try
            {
                response = await httpClient.SendAsync(request, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                logger.LogWarning(ex, $"Operation canceled {request.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
                throw;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"Network error {request.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
                return new RestResult<TItem, TError>
                {
                    HasErrorToken = true,
                    NoInternetAccess = true,
                };
            }

            // Same single-refresh rule as PostAsync; the recursive GetAsync repeats with the
            // original apiUrl and a freshly read token.
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized && unauthRetryCount == 0)
            {
                logger.LogError($"Unauthorized {request.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
                unauthRetryCount++;
                try
                {
                    var newAccessToken = await NewAccessTokenRequiredAsync().ConfigureAwait(false);
                    if (string.IsNullOrEmpty(newAccessToken))
                    {
                        return await ParseResultAsync<TItem, TError>(response, token).ConfigureAwait(false);
                    }

                    response.Dispose();
                    return await GetAsync<TItem, TError>(apiUrl, token).ConfigureAwait(false);
                }
                finally
                {
                    // The refresh and its repeat are over, so a later 401 may refresh again.
                    unauthRetryCount = 0;
                }
            }

            logger.LogInformation($"Response: {request.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");

            return await ParseResultAsync<TItem, TError>(response, token).ConfigureAwait(false);
        }

        public async Task<RestResult<TItem, TError>> RequestAsync<TRequest, TItem, TError>(
            string url,
            HttpMethod httpMethod,
            TRequest request,
            CancellationToken token = new CancellationToken()
        ) where TItem : class
        {
            var httpClient = clientFactory.CreateHttpClient(clientFactory.CreateMessageHandler());
            httpClientCustomizer.CustomizeHttpClient(httpClient);
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // The derived class supplies the method, address and body, and the message may be
            // null.
            using var requestMessage = GetHttpRequestMessage(httpMethod, url, request);

            // This try also wraps the 401 handling and ParseResultAsync. Unlike in GetAsync and
            // PostAsync, a non-cancellation exception from a refresh or from parsing therefore
            // also ends as a NoInternetAccess result.
            try
            {
                HttpResponseMessage response = null;
                if (requestMessage != null)
                {
                    await AddAuthorizationHeaderAsync(requestMessage, token).ConfigureAwait(false);
                    response = await httpClient.SendAsync(requestMessage, token).ConfigureAwait(false);
                }
                else
                {
                    logger.LogError("Invalid http request message");

                    // ErrorToken is set here, unlike in the network-failure results, and
                    // NoInternetAccess stays false.
                    return new RestResult<TItem, TError>
                    {
                        HasErrorToken = true,
                        ErrorToken = ErrorCodes.InternalServerError,
                    };
                }
           
                // Same single-refresh rule as the other entry points; the recursion rebuilds the
                // message from the same request object.
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized && unauthRetryCount == 0)
                {
                    logger.LogError($"Unauthorized {requestMessage.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
                    unauthRetryCount++;
                    try
                    {
                        var newAccessToken = await NewAccessTokenRequiredAsync().ConfigureAwait(false);
                        if (string.IsNullOrEmpty(newAccessToken))
                        {
                            return await ParseResultAsync<TItem, TError>(response, token).ConfigureAwait(false);
                        }

                        response.Dispose();
                        return await RequestAsync<TRequest, TItem, TError>(url, httpMethod, request, token).ConfigureAwait(false);
                    }
                    finally
                    {
                        // The refresh and its repeat are over, so a later 401 may refresh again.
                        unauthRetryCount = 0;
                    }
                }

                logger.LogInformation($"Response: {requestMessage.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");

                return await ParseResultAsync<TItem, TError>(response, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                logger.LogWarning(ex, $"Operation canceled {requestMessage.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
                throw;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"Network error {requestMessage.RequestUri} {stopWatch.Elapsed.TotalSeconds}s");
                return new RestResult<TItem, TError>
                {
                    HasErrorToken = true,
                    NoInternetAccess = true,
                };
            }
        }

        /// <summary>
        /// Sets a Bearer Authorization header from GetAccessTokenAsync. A null or empty token
        /// leaves the request without one, so it goes out unauthenticated.
        /// </summary>
        private async Task AddAuthorizationHeaderAsync(
            HttpRequestMessage request,
            CancellationToken token = new CancellationToken()
        )
        {
            var accessToken = await GetAccessTokenAsync(token).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(accessToken))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            }
        }
    }
}
