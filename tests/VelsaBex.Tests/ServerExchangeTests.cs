using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Framework.Enrollment;
using Framework.Handlers;
using Framework.Messages;
using Framework.Messages.Payload;
using Framework.Utilities;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Newtonsoft.Json.Linq;
using Windows.ApplicationModel.Background;
using Xunit;

namespace VelsaBex.Tests
{
    /// <summary>The Framework's exchanges with the MDM server and the commands it carries out.</summary>
    public class ServerExchangeTests : WithServer
    {
        [Fact]
        public async Task AnUnmanagedPhoneDiscoversAuthenticatesAndRegisters()
        {
            MessageResponse unknown = await Send(new DiscoverMessage("AppRegistration", "nobody@velsabex.example"));
            Assert.True(unknown.IsObjectCreationError);
            Assert.Equal("dc.mdm.actionlog.enrollment.invalid_email", unknown.ResponseData["ErrorKey"]);

            MessageResponse discovered = await Send(new DiscoverMessage("AppRegistration", "ben@velsabex.example"));
            Assert.Equal("DiscoverResponse", discovered.ResponseType);
            Assert.Equal("OTP", discovered.ResponseData["AuthMode"]);
            Assert.False((bool)discovered.ResponseData["IsMdmClientInstalled"]);

            var enrollment = new EnrollmentData { EmailAddress = "ben@velsabex.example", RegistrationType = "MDMRegistration" };
            MessageResponse wrong = await Send(new AuthenticateMessage(enrollment, new OtpAuthentication("000000")));
            Assert.Equal("Error", wrong.Status);
            Assert.Equal("dc.mdm.enroll.otp_val_failed", wrong.ResponseData["ErrorKey"]);

            MessageResponse authenticated = await Send(new AuthenticateMessage(enrollment, new OtpAuthentication("654321")));
            Assert.Equal("Acknowledged", authenticated.Status);
            Assert.StartsWith(ServerUrl, authenticated.ResponseData["ServerPath"].ToString());
            Assert.NotNull(authenticated.ResponseData["MDMClientToken"]);
            enrollment.EnrollmentRequestId = authenticated.ResponseData["EnrollmentRequestID"].ToString();
            enrollment.RegistrationType = "AppRegistration";

            MessageResponse details = await Send(new AppRegistrationCompleteMessage(enrollment));
            Assert.Equal("MdmClientDetailsResponse", details.ResponseType);
            enrollment.Udid = details.ResponseData["UDID"].ToString();
            Assert.True((await Send(new AppRegistrationCompleteMessage(enrollment))).IsObjectCreationError);

            MessageResponse registered = await Send(new RegistrationStatusUpdateMessage(enrollment), status: "Acknowledged");
            Assert.Equal("ResgistrationStatusUpdateResponse", registered.ResponseType);
            Assert.Equal("Acknowledged", registered.Status);
        }

        [Fact]
        public async Task AServerWhoseCertificateIsNotTrustedGetsNoEnrollmentData()
        {
            var request = new CertificateRequest("CN=impostor", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseKestrelHttpsConfiguration();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, 0, listen => listen.UseHttps(certificate)));
            await using WebApplication impostor = builder.Build();
            int posts = 0;
            impostor.MapPost("/mdm/{**servlet}", () => ++posts);
            await impostor.StartAsync();
            DataStore.StoreValueInLocalSettings("ServerURL", impostor.Urls.Single());

            Assert.False(await HttpHandler.IsServerReachable());
            Assert.True((await Send(new DiscoverMessage("AppRegistration", "ben@velsabex.example"))).IsObjectCreationError);
            Assert.Equal(0, posts);
        }

        [Fact]
        public async Task ACheckInCarriesOutTheRegistrationCommandsAndAnswersEach()
        {
            string udid = await RegisterManagedPhone();
            Environment.SetEnvironmentVariable("VELSABEX_LOCATION", "52.52,13.405");
            await Queue(udid, "GetLocation");
            await Queue(udid, "RebootDevice");

            await CommandHandler.Instance.InitiateCommandHandshake();

            JArray responses = await Responses(udid);
            Assert.Equal(new[] { "AppNotificationCredential", "SyncAgentSettings", "LanguageLicense", "AppCatalogSummary", "GetLocation", "RebootDevice" },
                responses.Select(r => (string)r["CommandResponse"]["ResponseType"]));
            Assert.All(responses, r => Assert.Equal("Acknowledged", (string)r["Status"]));
            Assert.Equal(DataStore.GetValueFromLocalSettings("ChannelUri"), (string)responses[0]["CommandResponse"]["ResponseData"]["ChannelURI"]);
            Assert.Equal(52.52, (double)responses[4]["CommandResponse"]["ResponseData"]["Latitude"]);
            Assert.Equal("1.6.0.0", DataStore.GetValueFromLocalSettings("AgentVersion"));
            Assert.Equal("True", DataStore.GetValueFromLocalSettings("IsAgentUpgrade"));
            Assert.Equal("True", DataStore.GetValueFromLocalSettings("IsLanguagePackEnabled"));
            Assert.Equal(5, JArray.Parse(await DataStore.ReadValueFromLocalFileAsync("ManagedApps")).Count);
            Assert.Equal(1, (int)JObject.Parse(DataStore.GetValueFromLocalSettings("AppCatalogSummary"))["AppStatus"]["Installed"]);
        }

        [Fact]
        public async Task GetLocationAnswersAnErrorWhenLocationIsOff()
        {
            string udid = await RegisterManagedPhone();
            Environment.SetEnvironmentVariable("VELSABEX_LOCATION", null);
            await Queue(udid, "GetLocation");

            await CommandHandler.Instance.InitiateCommandHandshake();

            JToken location = (await Responses(udid)).Last;
            Assert.Equal("Error", (string)location["Status"]);
            Assert.Equal(12136, (int)location["CommandResponse"]["ResponseData"]["ErrorCode"]);
            Assert.Equal("dc.mdm.command.location_disabled", (string)location["CommandResponse"]["ResponseData"]["ErrorMessage"]);
        }

        [Fact]
        public async Task AnInstalledAppComesBackInstalledWithTheNextCheckIn()
        {
            string udid = await RegisterManagedPhone();
            await CommandHandler.Instance.InitiateCommandHandshake();

            Assert.True((await Send(new InstallApplicationMessage("999"), "/mdm/acs")).IsObjectCreationError);
            MessageResponse installed = await Send(new InstallApplicationMessage("101"), "/mdm/acs");
            Assert.Equal("InstallApplicationResponse", installed.ResponseType);
            Assert.Equal("Acknowledged", installed.Status);
            Assert.Equal("Acknowledged", (await Send(new UpdateApplicationMessage("102"), "/mdm/acs")).Status);

            await CommandHandler.Instance.InitiateCommandHandshake();

            JArray apps = JArray.Parse(await DataStore.ReadValueFromLocalFileAsync("ManagedApps"));
            Assert.Equal("Installed", (string)apps.First(a => (int)a["AppId"] == 101)["AppStatus"]);
            Assert.Equal(3, (int)JObject.Parse(DataStore.GetValueFromLocalSettings("AppCatalogSummary"))["AppStatus"]["Installed"]);
            Assert.Equal("SyncAppCatalog", (string)(await Responses(udid)).Last["CommandResponse"]["ResponseType"]);
        }

        [Fact]
        public async Task AWipeClearsTheAppDataWhenTheExchangeEnds()
        {
            string udid = await RegisterManagedPhone();
            await Queue(udid, "CorporateWipe");

            await CommandHandler.Instance.InitiateCommandHandshake();

            Assert.Equal("Acknowledged", (string)(await Responses(udid)).Last["Status"]);
            Assert.False(DataStore.ContainsKey("UDID"));
            Assert.False(DataStore.ContainsKey("WipeCommand"));
            Assert.False(await DataStore.ContainsFile("ManagedApps"));
        }

        [Fact]
        public async Task ARegisteredPushTaskChecksInAndRaisesCompleted()
        {
            string udid = await RegisterManagedPhone();
            var initializer = new BackgroundTaskInitializer();
            await initializer.InitializePushNotificationHandlerTask();
            BackgroundExecutionManager.AccessStatus = BackgroundAccessStatus.AllowedWithAlwaysOnRealTimeConnectivity;
            await initializer.InitializePushNotificationHandlerTask();
            BackgroundExecutionManager.AccessStatus = BackgroundAccessStatus.AllowedMayUseActiveRealTimeConnectivity;
            BackgroundTaskRegistration push = BackgroundTaskRegistration.AllTasks.Values.Single(t => t.Name == "PushNotificationHandler");
            await push.RunAsync();

            var completed = new TaskCompletionSource<string>();
            initializer.PushNotificationTaskCompleted += (sender, args) => completed.TrySetResult(sender.Name);
            await push.RunAsync();

            Assert.Equal("PushNotificationHandler", await completed.Task);
            Assert.Equal(4, (await Responses(udid)).Count);
        }
    }
}
