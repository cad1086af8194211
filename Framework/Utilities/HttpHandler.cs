/*
 * Sends JSON to the enrollment server and checks whether the server answers. The server base URL
 * comes from local settings. PostDataToServerAsync appends a servlet path and returns the response
 * body. The parameterless IsServerReachable parses host and port from the same setting and
 * delegates to the overload, which posts an empty body to the native app servlet. Failures are
 * logged rather than thrown.
 */
using Framework.AppDebug;
using Framework.Constants;
using System;
using System.Threading.Tasks;
using Windows.Web;
using Windows.Web.Http;
using Windows.Web.Http.Filters;
using Windows.Web.Http.Headers;

namespace Framework.Utilities
{
    public sealed class HttpHandler
    {
        /// <summary>
        /// Private constructor, so the class is used only through its static members.
        /// </summary>
        private HttpHandler() { }

        public static async Task<string> PostDataToServerAsync(string data, string servlet)
        {
            string serverUrl = DataStore.GetValueFromLocalSettings(LocalDataConstants.ServerUrl);
            // The stored URL and the servlet are joined with no separator added.
            serverUrl += servlet;
            AppLogger.Instance.WriteLogData("Data OUT [" + serverUrl + "] : " + data);
            string responseContent = null;
            HttpClient httpClient = null;
            HttpRequestMessage httpRequestMessage = null;
            HttpResponseMessage httpResponseMessage = null;
            HttpBaseProtocolFilter filter = null;

            try
            {
                filter = new HttpBaseProtocolFilter();
                httpClient = new HttpClient(filter);
                httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, new Uri(serverUrl));
                httpRequestMessage.Content = new HttpStringContent(data);
                httpRequestMessage.Content.Headers.ContentType = new HttpMediaTypeHeaderValue("application/json");
                httpResponseMessage = await httpClient.SendRequestAsync(httpRequestMessage);
                // A non-success status is thrown so that it lands in the catch below, leaving
                // responseContent null.
                if (httpResponseMessage.IsSuccessStatusCode)
                    responseContent = await httpResponseMessage.Content.ReadAsStringAsync();                
                else
                    throw new Exception(httpResponseMessage.StatusCode + " " + httpResponseMessage.ReasonPhrase);
            }
            catch (Exception ex)
            {
                AppLogger.Instance.WriteLogData("Exception caught : " + ex.Message);

                // Only this one HResult yields a value on failure; every other exception returns
                // null to the caller.
                if (ex.HResult == -2147012851)
                {
                    AppLogger.Instance.WriteLogData("No server exists!");
                    responseContent = ErrorConstants.ServerDoesNotExist;
                }
            }

            // Logged even when responseContent is null.
            AppLogger.Instance.WriteLogData("Data IN [" + serverUrl + "] : " + responseContent);

            return responseContent;
        }

        public static async Task<bool> IsServerReachable(string serverUrl, string serverPort)
        {
            string serverFullUrl = "https://" + serverUrl + ":" + serverPort + ServletConstants.NativeAppServlet;
            AppLogger.Instance.WriteLogData("Checking connectivity to " + serverFullUrl);
            HttpClient httpClient = null;
            HttpResponseMessage httpResponseMessage = null;
            HttpBaseProtocolFilter filter = new HttpBaseProtocolFilter();

            try
            {
                httpClient = new HttpClient(filter);
                // An empty POST is enough; only a success status counts as reachable, and any
                // exception or other status returns false.
                httpResponseMessage = await httpClient.PostAsync(new Uri(serverFullUrl), new HttpStringContent(string.Empty));
                AppLogger.Instance.WriteLogData("Connectivity status : " + httpResponseMessage.StatusCode);
                if (httpResponseMessage.IsSuccessStatusCode)
                    return true;
            }
            catch (Exception ex)
            {
                // Maps the HResult to a WebErrorStatus, used here only for logging.
                var error = WebError.GetStatus(ex.HResult);
                AppLogger.Instance.WriteLogData("Error Status : " + error.ToString());
                AppLogger.Instance.WriteLogData("Exception caught : " + ex.Message);
                AppLogger.Instance.WriteLogData("Stacktrace : " + ex.StackTrace);
            }

            return false;
        }

        public static async Task<bool> IsServerReachable()
        {
            string serverUrl = DataStore.GetValueFromLocalSettings(LocalDataConstants.ServerUrl);
            serverUrl = serverUrl.Replace("https://", string.Empty);
            string[] serverDetails = serverUrl.Split(':');
            
            return await IsServerReachable(serverDetails[0], serverDetails[1]);
        }
    }
}
