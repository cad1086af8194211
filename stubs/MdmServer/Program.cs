// Stand-in for the MDM server (a server that commands other machines): the device registration servlet, the
// native app (command) servlet and the app catalog servlet that the phone talks to, over HTTPS with the
// self-signed certificate server.crt, which the phone trusts as an enrolled phone trusts its MDM server.
// Users, the agent settings and the app catalog come from mdmdata.json. The /admin paths queue any command for
// a device and show what the device answered.
// Settings: VELSABEX_SERVER_URL (default https://localhost:9443), VELSABEX_SERVER_DATA (default mdmdata.json
// beside the program).
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace MdmServer
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            string url = Environment.GetEnvironmentVariable("VELSABEX_SERVER_URL");
            string data = Environment.GetEnvironmentVariable("VELSABEX_SERVER_DATA");
            WebApplication app = Build(string.IsNullOrEmpty(url) ? "https://localhost:9443" : url,
                string.IsNullOrEmpty(data) ? Path.Combine(AppContext.BaseDirectory, "mdmdata.json") : data);
            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("MDM server listening on " + string.Join(", ", app.Urls)));
            app.Run();
        }

        /// <summary>Builds the server on the given URL with the users and catalog of the data file.</summary>
        public static WebApplication Build(string url, string dataFile)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var certificate = X509Certificate2.CreateFromPemFile(
                Path.Combine(AppContext.BaseDirectory, "server.crt"), Path.Combine(AppContext.BaseDirectory, "server.key"));
            builder.WebHost.UseKestrelHttpsConfiguration();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureHttpsDefaults(https => https.ServerCertificate = certificate));
            builder.WebHost.UseUrls(url);

            var app = builder.Build();
            var state = new MdmState(JsonNode.Parse(File.ReadAllText(dataFile)).AsObject(), url);

            app.MapPost("/mdm/wp/drs", async (HttpRequest request) => Json(state.Register(await Body(request))));
            app.MapPost("/mdm/wpnativeappserver", async (HttpRequest request) =>
            {
                JsonObject message = await Body(request);
                return message == null ? Results.Ok() : Json(state.NextCommand(message));
            });
            app.MapPost("/mdm/acs", async (HttpRequest request) => Json(state.InstallApplication(await Body(request))));
            app.MapGet("/admin/devices", () => Json(state.Devices()));
            app.MapPost("/admin/devices/{udid}/commands/{requestType}", async (string udid, string requestType, HttpRequest request) =>
            {
                JsonNode queued = state.Queue(udid, requestType, await Body(request));
                return queued == null ? Results.NotFound() : Json(queued);
            });
            app.MapGet("/admin/devices/{udid}/responses", (string udid) =>
            {
                JsonNode responses = state.Responses(udid);
                return responses == null ? Results.NotFound() : Json(responses);
            });
            return app;
        }

        private static async Task<JsonObject> Body(HttpRequest request)
        {
            string text = await new StreamReader(request.Body).ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text).AsObject();
        }

        private static IResult Json(JsonNode node)
        {
            return Results.Text(node.ToJsonString(), "application/json");
        }
    }
}
