using System;
using System.Threading.Tasks;
using Framework.Commands.Payload;
using Windows.Storage;
using Framework.Utilities;
using Framework.Constants;
using Framework.AppDebug;
namespace Framework.Commands
{
    public class WipeCommand : Command
    {
        #region Public Methods

        /// <summary>
        /// This method handle the command for Wipe command
        /// </summary>
        /// <param name="request">The command request</param>
        /// <param name="response">The command response</param>
        public async override Task DoCommand(CommandRequest request, CommandResponse response)
        {
            try
            {
                // save the command in LocalSettings to invoke when the background agent is started next time.
                // We must know for sure that the app is taken through a wipe.

                DataStore.StoreValueInLocalSettings(LocalDataConstants.IsWipeCommandReceived, bool.TrueString);
                
            }
            catch (Exception ex)
            {
                response.Status = ResponseStatus.Error;
                response.AddResponseDataItem(ResponseDataKeys.ErrorCode, ex.HResult);
                response.AddResponseDataItem(ResponseDataKeys.ErrorMessage, ex.Message);
                AppLogger.Instance.WriteLogData("Exception caught in DoCommand().");
                AppLogger.Instance.WriteLogData("Exception : " + ex.Message);
            }
        }

        #endregion
    }
}
