/*
 * Builds a version "2.0" "Discover" request from the registration type and email address given at
 * construction. Each value is sent as its own item in the request data.
 */
using Framework.Messages.Payload;
using System.Threading.Tasks;

namespace Framework.Messages
{
    public class DiscoverMessage : Message
    {
        private string RegistrationType
        {
            get;
            set;
        }

        private string EmailAddress
        {
            get;
            set;
        }

        public DiscoverMessage(string registrationType, string email)
        {
            RegistrationType = registrationType;
            EmailAddress = email;
        }

        /// <summary>
        /// Both values are added even when null, so the serialized request then carries them as
        /// JSON nulls.
        /// </summary>
        public async override Task<MessageRequest> MakeMessageRequest()
        {
            var messageRequest = new MessageRequest();
            messageRequest.MessageVersion = "2.0";
            messageRequest.MessageRequestType = "Discover";
            messageRequest.AddMessageRequestItem("EmailAddress", EmailAddress);
            messageRequest.AddMessageRequestItem("RegistrationType", RegistrationType);
            return messageRequest;
        }
    }
}
