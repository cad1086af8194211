using System.Threading.Tasks;
using Framework.Commands.Payload;
using Framework.Constants;
using Framework.Utilities;

namespace Framework.Commands
{
    /// <summary>
    /// Stores whether the phone's language pack may be used for the app's UI
    /// </summary>
    public class LanguageLicenseCommand : Command
    {
        #region Public Methods

        /// <summary>
        /// This method handles the LanguageLicense command
        /// </summary>
        /// <param name="request">The command request</param>
        /// <param name="response">The command response</param>
        public async override Task DoCommand(CommandRequest request, CommandResponse response)
        {
            if (request.RequestData.ContainsKey(CommonConstants.IsLanguagePackEnabled))
            {
                bool isLanguagePackEnabled = bool.Parse(request.RequestData[CommonConstants.IsLanguagePackEnabled].ToString());
                DataStore.StoreValueInLocalSettings(LocalDataConstants.IsLanguagePackEnabled, isLanguagePackEnabled.ToString());
            }
        }

        #endregion
    }
}
