using System.Threading.Tasks;
using Framework.Commands.Payload;
using Framework.Constants;
using Framework.Utilities;

namespace Framework.Commands
{
    /// <summary>
    /// Stores the agent version settings that the server sends
    /// </summary>
    public class SyncAgentSettingsCommand : Command
    {
        #region Public Methods

        /// <summary>
        /// This method handles the SyncAgentSettings command
        /// </summary>
        /// <param name="request">The command request</param>
        /// <param name="response">The command response</param>
        public async override Task DoCommand(CommandRequest request, CommandResponse response)
        {
            StoreSetting(request, CommonConstants.AgentVersion, LocalDataConstants.AgentVersion);
            StoreSetting(request, CommonConstants.AgentVersionCode, LocalDataConstants.AgentVersionCode);
            StoreSetting(request, CommonConstants.MandatoryAgentVersionCode, LocalDataConstants.MandatoryAgentVersionCode);
            StoreSetting(request, CommonConstants.DownloadUrl, LocalDataConstants.DownloadUrl);
            StoreSetting(request, CommonConstants.AgentUpgrade, LocalDataConstants.IsAgentUpgrade);
        }

        #endregion

        #region Private Methods

        private void StoreSetting(CommandRequest request, string requestKey, string settingKey)
        {
            if (request.RequestData.ContainsKey(requestKey) && request.RequestData[requestKey] != null)
            {
                DataStore.StoreValueInLocalSettings(settingKey, request.RequestData[requestKey].ToString());
            }
        }

        #endregion
    }
}
