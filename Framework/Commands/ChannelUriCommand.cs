using System.Threading.Tasks;
using Framework.Commands.Payload;
using Framework.Handlers;

namespace Framework.Commands
{
    /// <summary>
    /// Answers the AppNotificationCredential command with the app's push notification channel URI
    /// </summary>
    public class ChannelUriCommand : Command
    {
        #region Public Methods

        /// <summary>
        /// This method handles the AppNotificationCredential command
        /// </summary>
        /// <param name="request">The command request</param>
        /// <param name="response">The command response</param>
        public async override Task DoCommand(CommandRequest request, CommandResponse response)
        {
            ChannelUriHandler channelUriHandler = new ChannelUriHandler();
            string channelUri = await channelUriHandler.RequestNewChannelUriAsync();
            channelUriHandler.StoreChannelUri(channelUri);
            response.AddResponseDataItem("ChannelURI", channelUri);
        }

        #endregion
    }
}
