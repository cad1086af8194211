/*
 * Builds a "RegistrationStatusUpdate" request that carries the registration type, the device id
 * and the agent version. The constructor decides the version: a separate type and id give "1.0"
 * with no agent version, while an EnrollmentData object gives "2.0" and supplies all three values.
 */
using Framework.Enrollment;
using Framework.Messages.Payload;
using System.Threading.Tasks;

namespace Framework.Messages
{
    public class RegistrationStatusUpdateMessage : Message
    {
        private string RegistrationType
        {
            get;
            set;
        }
        private string Udid
        {
            get;
            set;
        }
        private string AgentVersion
        {
            get;
            set;
        }
        private string MessageVersion
        { get; set; }
        /// <summary>
        /// AgentVersion stays null here but is still added to the request, so "1.0" messages send
        /// it as a JSON null.
        /// </summary>
        public RegistrationStatusUpdateMessage(string registrationType, string udid)
        {
            RegistrationType = registrationType;
            Udid = udid;
            MessageVersion = "1.0";
        }
        public RegistrationStatusUpdateMessage(EnrollmentData enrollmentData)
        {
            RegistrationType = enrollmentData.RegistrationType;
            Udid = enrollmentData.Udid;
            AgentVersion = enrollmentData.AgentVersion;
            MessageVersion = "2.0";
        }

        public async override Task<MessageRequest> MakeMessageRequest()
        {
            var messageRequest = new MessageRequest();
            messageRequest.MessageVersion = MessageVersion;
            messageRequest.MessageRequestType = "RegistrationStatusUpdate";
            messageRequest.AddMessageRequestItem("RegistrationType", RegistrationType);
            // The data item "UDID" comes from this message, not from the local-settings UDID that
            // MessageRequest writes at the top level.
            messageRequest.AddMessageRequestItem("UDID", Udid);
            messageRequest.AddMessageRequestItem("AgentVersion", AgentVersion);
            return messageRequest;
        }
    }
}
