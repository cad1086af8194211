/*
 * Builds a version "2.0" "UpdateApplication" request whose only data item is the application id
 * under "AppId".
 */
using Framework.Messages.Payload;
using System.Threading.Tasks;

namespace Framework.Messages
{
    public class UpdateApplicationMessage : Message
    {
        private string AppId
        {
            get;
            set;
        }
        
        public UpdateApplicationMessage(string appId)
        {
            AppId = appId;
        }

        /// <summary>
        /// For the same id, the output differs from InstallApplicationMessage only in its request
        /// type string.
        /// </summary>
        public async override Task<MessageRequest> MakeMessageRequest()
        {
            var messageRequest = new MessageRequest();
            messageRequest.MessageVersion = "2.0";
            messageRequest.MessageRequestType = "UpdateApplication";
            messageRequest.AddMessageRequestItem("AppId", AppId);
            return messageRequest;
        }
    }
}
