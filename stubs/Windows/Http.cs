// Stand-in for the phone's Windows.Web.Http API (with its Filters and Headers), Windows.Web.WebError and
// Windows.Security.Cryptography.Certificates.ChainValidationResult. Requests are handed on to
// System.Net.Http over real HTTPS with certificate validation on; only the errors listed in
// IgnorableServerCertificateErrors are ignored. Failures are raised with the phone's HResults.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Windows.Security.Cryptography.Certificates;
using Windows.Web.Http.Filters;
using Windows.Web.Http.Headers;

namespace Windows.Security.Cryptography.Certificates
{
    public enum ChainValidationResult
    {
        Success, Untrusted, Revoked, Expired, IncompleteChain, InvalidSignature, WrongUsage, InvalidName,
        InvalidCertificateAuthorityPolicy, BasicConstraintsError, UnknownCriticalExtension,
        RevocationInformationMissing, RevocationFailure, OtherErrors
    }
}

namespace Windows.Web
{
    public enum WebErrorStatus
    {
        Unknown = 0,
        CertificateCommonNameIsIncorrect = 1,
        CertificateExpired = 2,
        CertificateContainsErrors = 3,
        CertificateRevoked = 4,
        CertificateIsInvalid = 5,
        ServerUnreachable = 6,
        Timeout = 7,
        ErrorHttpInvalidServerResponse = 8,
        ConnectionAborted = 9,
        ConnectionReset = 10,
        Disconnected = 11,
        HostNameNotResolved = 14,
        CannotConnect = 15,
    }

    public static class WebError
    {
        /// <summary>The web error status of an HResult raised by an HTTP request.</summary>
        public static WebErrorStatus GetStatus(int hresult)
        {
            switch ((uint)hresult)
            {
                case HResults.InvalidCa: return WebErrorStatus.CertificateIsInvalid;
                case HResults.InvalidCommonName: return WebErrorStatus.CertificateCommonNameIsIncorrect;
                case HResults.CertificateExpired: return WebErrorStatus.CertificateExpired;
                case HResults.CertificateErrors: return WebErrorStatus.CertificateContainsErrors;
                case HResults.CannotConnect: return WebErrorStatus.CannotConnect;
                case HResults.NameNotResolved: return WebErrorStatus.HostNameNotResolved;
                case HResults.Timeout: return WebErrorStatus.Timeout;
                default: return WebErrorStatus.Unknown;
            }
        }
    }

    internal static class HResults
    {
        public const uint Timeout = 0x80072EE2;
        public const uint NameNotResolved = 0x80072EE7;
        public const uint CannotConnect = 0x80072EFD;
        public const uint CertificateExpired = 0x80072F05;
        public const uint InvalidCommonName = 0x80072F06;
        public const uint InvalidCa = 0x80072F0D;
        public const uint CertificateErrors = 0x80072F17;
    }
}

namespace Windows.Web.Http.Headers
{
    public sealed class HttpMediaTypeHeaderValue
    {
        public HttpMediaTypeHeaderValue(string mediaType)
        {
            MediaType = mediaType;
        }

        public string MediaType { get; private set; }
    }

    public sealed class HttpContentHeaderCollection
    {
        public HttpMediaTypeHeaderValue ContentType { get; set; }
    }
}

namespace Windows.Web.Http.Filters
{
    public interface IHttpFilter
    {
    }

    public sealed class HttpBaseProtocolFilter : IHttpFilter
    {
        public HttpBaseProtocolFilter()
        {
            IgnorableServerCertificateErrors = new List<ChainValidationResult>();
        }

        public IList<ChainValidationResult> IgnorableServerCertificateErrors { get; private set; }
    }
}

namespace Windows.Web.Http
{
    public enum HttpStatusCode
    {
        None = 0, Ok = 200, NoContent = 204, BadRequest = 400, NotFound = 404, MethodNotAllowed = 405,
        InternalServerError = 500, ServiceUnavailable = 503
    }

    public sealed class HttpMethod
    {
        private HttpMethod(string method)
        {
            Method = method;
        }

        public string Method { get; private set; }

        public static HttpMethod Post { get { return new HttpMethod("POST"); } }
    }

    public interface IHttpContent
    {
        HttpContentHeaderCollection Headers { get; }

        Task<string> ReadAsStringAsync();
    }

    public sealed class HttpStringContent : IHttpContent
    {
        private readonly string content;

        public HttpStringContent(string content)
        {
            this.content = content;
            Headers = new HttpContentHeaderCollection { ContentType = new HttpMediaTypeHeaderValue("text/plain") };
        }

        public HttpContentHeaderCollection Headers { get; private set; }

        public Task<string> ReadAsStringAsync()
        {
            return Task.FromResult(content);
        }
    }

    public sealed class HttpRequestMessage
    {
        public HttpRequestMessage(HttpMethod method, Uri requestUri)
        {
            Method = method;
            RequestUri = requestUri;
        }

        public HttpMethod Method { get; private set; }

        public Uri RequestUri { get; private set; }

        public IHttpContent Content { get; set; }
    }

    public sealed class HttpResponseMessage
    {
        public HttpStatusCode StatusCode { get; internal set; }

        public string ReasonPhrase { get; internal set; }

        public IHttpContent Content { get; internal set; }

        public bool IsSuccessStatusCode
        {
            get { return (int)StatusCode >= 200 && (int)StatusCode < 300; }
        }
    }

    public sealed class HttpClient : IDisposable
    {
        private readonly HttpBaseProtocolFilter filter;

        public HttpClient(IHttpFilter filter)
        {
            this.filter = (HttpBaseProtocolFilter)filter;
        }

        public Task<HttpResponseMessage> PostAsync(Uri uri, IHttpContent content)
        {
            return SendRequestAsync(new HttpRequestMessage(HttpMethod.Post, uri) { Content = content });
        }

        /// <summary>Sends the request over System.Net.Http, validating the server's certificate.</summary>
        public async Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage request)
        {
            ChainValidationResult failure = ChainValidationResult.Success;
            var handler = new HttpClientHandler();
            handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
            {
                foreach (ChainValidationResult result in Validate(chain, errors))
                {
                    if (!filter.IgnorableServerCertificateErrors.Contains(result))
                    {
                        failure = result;
                        return false;
                    }
                }
                return true;
            };

            using (var client = new global::System.Net.Http.HttpClient(handler))
            {
                var outgoing = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod(request.Method.Method), request.RequestUri);
                if (request.Content != null)
                {
                    outgoing.Content = new StringContent(await request.Content.ReadAsStringAsync());
                    outgoing.Content.Headers.ContentType = new global::System.Net.Http.Headers.MediaTypeHeaderValue(request.Content.Headers.ContentType.MediaType);
                }

                try
                {
                    using (var incoming = await client.SendAsync(outgoing))
                    {
                        return new HttpResponseMessage
                        {
                            StatusCode = (HttpStatusCode)(int)incoming.StatusCode,
                            ReasonPhrase = incoming.ReasonPhrase,
                            Content = new HttpStringContent(await incoming.Content.ReadAsStringAsync())
                        };
                    }
                }
                catch (HttpRequestException ex)
                {
                    throw new COMException(ex.Message, HResultOf(ex, failure));
                }
                catch (TaskCanceledException ex)
                {
                    throw new COMException(ex.Message, unchecked((int)Windows.Web.HResults.Timeout));
                }
            }
        }

        public void Dispose()
        {
        }

        private static IEnumerable<ChainValidationResult> Validate(X509Chain chain, SslPolicyErrors errors)
        {
            if ((errors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
            {
                yield return ChainValidationResult.InvalidName;
            }
            if ((errors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
            {
                yield return ChainValidationResult.OtherErrors;
            }
            if ((errors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            {
                foreach (X509ChainStatus status in chain.ChainStatus)
                {
                    switch (status.Status)
                    {
                        case X509ChainStatusFlags.UntrustedRoot:
                            yield return ChainValidationResult.Untrusted;
                            break;
                        case X509ChainStatusFlags.PartialChain:
                            yield return ChainValidationResult.IncompleteChain;
                            break;
                        case X509ChainStatusFlags.NotTimeValid:
                            yield return ChainValidationResult.Expired;
                            break;
                        case X509ChainStatusFlags.Revoked:
                            yield return ChainValidationResult.Revoked;
                            break;
                        default:
                            yield return ChainValidationResult.OtherErrors;
                            break;
                    }
                }
            }
        }

        private static int HResultOf(HttpRequestException ex, ChainValidationResult failure)
        {
            uint hresult = Windows.Web.HResults.CannotConnect;
            switch (failure)
            {
                case ChainValidationResult.Success:
                    if (ex.InnerException is SocketException socketError && socketError.SocketErrorCode == SocketError.HostNotFound)
                    {
                        hresult = Windows.Web.HResults.NameNotResolved;
                    }
                    break;
                case ChainValidationResult.Untrusted:
                case ChainValidationResult.IncompleteChain:
                    hresult = Windows.Web.HResults.InvalidCa;
                    break;
                case ChainValidationResult.InvalidName:
                    hresult = Windows.Web.HResults.InvalidCommonName;
                    break;
                case ChainValidationResult.Expired:
                    hresult = Windows.Web.HResults.CertificateExpired;
                    break;
                default:
                    hresult = Windows.Web.HResults.CertificateErrors;
                    break;
            }
            return unchecked((int)hresult);
        }
    }
}
