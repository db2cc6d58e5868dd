/*
 * Turns an HTTP response whose body is protobuf into a RestResult for BaseRestService. The body
 * stream goes through protobuf-net into TItem on a success status code or into TError otherwise.
 * Nothing here catches deserialization errors, so they reach the caller; in RequestAsync, its
 * general catch turns them into a NoInternetAccess result.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using Flurl.Http.Configuration;
using Microsoft.Extensions.Logging;
using ProtoBuf;

namespace MelviTra.RestService.Core
{
    public abstract class BaseProtobufRestService : BaseRestService
    {
        private readonly ILogger logger;

        protected BaseProtobufRestService(
            IHttpClientFactory clientFactory,
            IRestServiceConfig config,
            IRestServiceHttpClientCustomizer httpClientCustomizer,
            ILoggerFactory loggerFactory
        ) : base(clientFactory, config, httpClientCustomizer, loggerFactory)
        {
            logger = loggerFactory.CreateLogger(GetType());
        }

        protected override async Task<RestResult<TItem, TError>> ParseResultAsync<TItem, TError>(
            HttpResponseMessage response,
            CancellationToken token = new CancellationToken()
        )
        {
            var restResult = new RestResult<TItem, TError>();
            if (response.IsSuccessStatusCode)
            {
                // The await using disposes the response stream as soon as this branch ends, after
                // Serializer.Deserialize has consumed it.
                await using var serverStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                restResult.Result = Serializer.Deserialize<TItem>(serverStream);
            }
            else
            {
                await using var serverStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                restResult.Error = Serializer.Deserialize<TError>(serverStream);
            }

            return restResult;
        }
    }
}
