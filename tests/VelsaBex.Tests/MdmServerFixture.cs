using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Framework.Messages;
using Framework.Messages.Payload;
using Framework.Handlers;
using Framework.Utilities;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace VelsaBex.Tests
{
    /// <summary>
    /// Tests against the MDM server stand-in, started once on a free loopback port. Its certificate is trusted
    /// through SSL_CERT_FILE, as the README's test command sets it.
    /// </summary>
    public abstract class WithServer : AppData
    {
        private static readonly Lazy<string> url = new Lazy<string>(() =>
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string address = "https://localhost:" + port;
            WebApplication server = MdmServer.Server.Build(address, System.IO.Path.Combine(AppContext.BaseDirectory, "mdmdata.json"));
            server.StartAsync().Wait();
            return address;
        });

        private static readonly HttpClient admin = new HttpClient();

        protected static string ServerUrl { get { return url.Value; } }

        protected WithServer()
        {
            DataStore.StoreValueInLocalSettings("ServerURL", ServerUrl);
        }

        protected static async Task<MessageResponse> Send(Message message, string servlet = "/mdm/wp/drs", string status = null)
        {
            MessageRequest request = await message.MakeMessageRequest();
            request.Status = status;
            return await MessageHandler.Instance.SendMessageToServer(request, servlet);
        }

        /// <summary>Registers a managed phone of the user with the OTP and keeps its UDID as the app does.</summary>
        protected static async Task<string> RegisterManagedPhone()
        {
            var enrollment = new Framework.Enrollment.EnrollmentData { RegistrationType = "AppRegistration", ManagedDeviceId = "WP-ANNA-01", ServerUrl = ServerUrl };
            MessageResponse authenticated = await Send(new AuthenticateMessage(enrollment, new Framework.Enrollment.OtpAuthentication("123456")));
            enrollment.Udid = authenticated.ResponseData["UDID"].ToString();
            enrollment.PopulateFrequentKeys();
            await Send(new RegistrationStatusUpdateMessage(enrollment), status: "Acknowledged");
            return enrollment.Udid;
        }

        protected static async Task Queue(string udid, string requestType, string requestData = "{}")
        {
            var content = new StringContent(requestData, Encoding.UTF8, "application/json");
            (await admin.PostAsync(ServerUrl + "/admin/devices/" + udid + "/commands/" + requestType, content)).EnsureSuccessStatusCode();
        }

        protected static async Task<JArray> Responses(string udid)
        {
            return JArray.Parse(await admin.GetStringAsync(ServerUrl + "/admin/devices/" + udid + "/responses"));
        }
    }
}
