using System.Collections.Generic;
using System.Threading.Tasks;
using Framework.Commands.Payload;
using Framework.Enrollment;
using Framework.Messages;
using Framework.Messages.Payload;
using Framework.Utilities;
using Newtonsoft.Json.Linq;
using Xunit;

namespace VelsaBex.Tests
{
    /// <summary>The command and message payloads exchanged with the server.</summary>
    public class PayloadTests : AppData
    {
        private const string GetLocation =
            "{\"CommandUUID\":\"c-1\",\"CommandVersion\":\"2.0\",\"Command\":{\"RequestType\":\"GetLocation\",\"RequestData\":{\"Accuracy\":\"High\"}}}";

        private static CommandRequest Request(string text)
        {
            var request = new CommandRequest();
            request.MakeRequest(text);
            return request;
        }

        [Fact]
        public void CommandRequestReadsACommandAndTheEndsOfTheExchange()
        {
            CommandRequest command = Request(GetLocation);
            Assert.False(command.IsObjectCreationError || command.IsEndOfCommandExchange);
            Assert.Equal("c-1", command.CommandUUID);
            Assert.Equal("GetLocation", command.RequestType);
            Assert.Equal("High", command.RequestData["Accuracy"].ToString());

            CommandRequest none = Request("{}");
            Assert.True(none.IsEndOfCommandExchange);
            Assert.False(none.IsObjectCreationError);

            CommandRequest noServer = Request("SERVER_DOES_NOT_EXIST");
            Assert.True(noServer.IsEndOfCommandExchange && noServer.IsObjectCreationError);

            CommandRequest broken = Request("{\"CommandUUID\":\"c-2\"}");
            Assert.True(broken.IsObjectCreationError);
            Assert.False(broken.IsEndOfCommandExchange);
        }

        [Fact]
        public void CommandResponseAcknowledgesAGoodRequestAndReportsABrokenOne()
        {
            DataStore.StoreValueInLocalSettings("UDID", "udid-7");
            var good = new CommandResponse();
            good.MakeResponse(Request(GetLocation));
            good.AddResponseDataItem("Latitude", 1.5);
            JObject sent = JObject.Parse(good.ToString());
            Assert.Equal("Acknowledged", (string)sent["Status"]);
            Assert.Equal("udid-7", (string)sent["UDID"]);
            Assert.Equal("c-1", (string)sent["CommandUUID"]);
            Assert.Equal("GetLocation", (string)sent["CommandResponse"]["ResponseType"]);
            Assert.Equal(1.5, (double)sent["CommandResponse"]["ResponseData"]["Latitude"]);

            var broken = new CommandResponse();
            broken.MakeResponse(Request("{\"Command\":1}"));
            Assert.Equal("Error", JObject.Parse(broken.ToString())["Status"]);
        }

        private static MessageResponse Reply(string text)
        {
            var response = new MessageResponse();
            response.MakeResponse(text);
            return response;
        }

        [Fact]
        public void MessageResponseReadsTheServersReplyAndNamesTheErrorOfABadOne()
        {
            MessageResponse acknowledged = Reply("{\"MsgResponseType\":\"DiscoverResponse\",\"Status\":\"Acknowledged\",\"MsgResponse\":{\"AuthMode\":\"OTP\"}}");
            Assert.False(acknowledged.IsObjectCreationError);
            Assert.Equal("DiscoverResponse", acknowledged.ResponseType);
            Assert.Equal("OTP", acknowledged.ResponseData["AuthMode"].ToString());

            MessageResponse error = Reply("{\"MsgResponseType\":\"AuthenticateResponse\",\"Status\":\"Error\",\"MsgResponse\":{\"ErrorKey\":\"dc.mdm.enroll.otp_val_failed\"}}");
            Assert.True(error.IsObjectCreationError);
            Assert.Equal("dc.mdm.enroll.otp_val_failed", error.ResponseData["ErrorKey"].ToString());

            Assert.Equal("dc.mdm.server.response_null", Reply(null).ResponseData["ErrorKey"]);
            Assert.Equal("dc.mdm.unknown", Reply("<html>").ResponseData["ErrorKey"]);
        }

        private static async Task<JObject> Authenticate(Message message)
        {
            MessageRequest request = await message.MakeMessageRequest();
            return (JObject)JObject.Parse(request.ToString())["MsgRequest"];
        }

        private static EnrollmentData Enrollment(string registrationType)
        {
            return new EnrollmentData { EmailAddress = "a@b.c", RegistrationType = registrationType, ManagedDeviceId = "m-1" };
        }

        [Fact]
        public async Task AuthenticateMessageSendsTheCredentialsOfEachMode()
        {
            JObject otp = await Authenticate(new AuthenticateMessage(Enrollment("MDMRegistration"), new OtpAuthentication("1234")));
            Assert.Equal("OTP", (string)otp["AuthMode"]);
            Assert.Equal("1234", (string)otp["OTPPassword"]);
            Assert.Equal("a@b.c", (string)otp["EmailAddress"]);
            Assert.Null(otp["ADPassword"]);

            JObject ad = await Authenticate(new AuthenticateMessage(Enrollment("MDMRegistration"), new ActiveDirectoryAuthentication("corp", "ann", "pw")));
            Assert.Equal("ActiveDirectory", (string)ad["AuthMode"]);
            Assert.Equal("corp", (string)ad["DomainName"]);
            Assert.Equal("ann", (string)ad["UserName"]);
            Assert.Equal("pw", (string)ad["ADPassword"]);
            Assert.Null(ad["OTPPassword"]);

            JObject combined = await Authenticate(new AuthenticateMessage(Enrollment("MDMRegistration"), new CombinedAuthentication("1234", "corp", "ann", "pw")));
            Assert.Equal("Combined", (string)combined["AuthMode"]);
            Assert.Equal("1234", (string)combined["OTPPassword"]);
            Assert.Equal("pw", (string)combined["ADPassword"]);

            JObject app = await Authenticate(new AuthenticateMessage(Enrollment("AppRegistration"), new OtpAuthentication("1234")));
            Assert.Equal("m-1", (string)app["ManagedDeviceID"]);
            Assert.Equal("1234", (string)app["OTPPassword"]);
            Assert.Null(app["EmailAddress"]);
        }
    }
}
