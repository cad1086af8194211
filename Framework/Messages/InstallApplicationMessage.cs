/*
 * Builds a version "2.0" "InstallApplication" request whose only data item is the application id
 * given at construction, under the "AppId" key.
 */
using Framework.Messages.Payload;
using System.Threading.Tasks;
using Framework.AppDebug;

namespace Framework.Messages
{
    public class InstallApplicationMessage : Message
    {
        private string AppId
        {
            get;
            set;
        }
        public InstallApplicationMessage(string appId)
        {
            AppId = appId;
        }

        /// <summary>
        /// UpdateApplicationMessage uses the same "AppId" key, so only the request type string
        /// tells the two requests apart.
        /// </summary>
        public async override Task<MessageRequest> MakeMessageRequest()
        {
            var messageRequest = new MessageRequest();
            messageRequest.MessageVersion = "2.0";
            messageRequest.MessageRequestType = "InstallApplication";
            messageRequest.AddMessageRequestItem("AppId", AppId);
            return messageRequest;
        }
    }
}
