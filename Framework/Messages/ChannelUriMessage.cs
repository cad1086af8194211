/*
 * Wraps a notification channel URI in a version "2.0" request of type "AppNotificationCredential",
 * stored under the "ChannelURI" item. The URI is passed through as given, so a null URI is sent as
 * a JSON null.
 */
using Framework.Messages.Payload;
using System.Threading.Tasks;

namespace Framework.Messages
{
    public class ChannelUriMessage : Message
    {
        private string ChannelUri
        {
            get;
            set;
        }

        public ChannelUriMessage(string channelUri)
        {
            ChannelUri = channelUri;
        }
        public async override Task<MessageRequest> MakeMessageRequest()
        {
            var messageRequest = new MessageRequest();
            messageRequest.MessageVersion = "2.0";
            messageRequest.MessageRequestType = "AppNotificationCredential";
            messageRequest.AddMessageRequestItem("ChannelURI", ChannelUri);
            return messageRequest;
        }
    }
}
