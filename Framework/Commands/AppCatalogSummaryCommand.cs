using System.Threading.Tasks;
using Framework.Commands.Payload;
using Framework.Constants;
using Framework.Utilities;

namespace Framework.Commands
{
    /// <summary>
    /// Refreshes the app catalog: the managed apps are stored in the local file ManagedApps and the
    /// catalog summary in the local setting AppCatalogSummary
    /// </summary>
    public class AppCatalogSummaryCommand : Command
    {
        #region Public Methods

        /// <summary>
        /// This method handles the AppCatalogSummary command
        /// </summary>
        /// <param name="request">The command request</param>
        /// <param name="response">The command response</param>
        public async override Task DoCommand(CommandRequest request, CommandResponse response)
        {
            if (request.RequestData.ContainsKey(AppCatalogConstants.ManagedApps))
            {
                await DataStore.StoreValueInLocalFileAsync(LocalDataConstants.AppList, request.RequestData[AppCatalogConstants.ManagedApps].ToString());
            }

            if (request.RequestData.ContainsKey(AppCatalogConstants.AppCatalogSummary))
            {
                DataStore.StoreValueInLocalSettings(LocalDataConstants.AppSummary, request.RequestData[AppCatalogConstants.AppCatalogSummary].ToString());
            }
        }

        #endregion
    }
}
