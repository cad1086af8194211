using System;
using System.Threading.Tasks;
using Framework.Commands;
using Framework.Constants;
using Framework.Commands.Payload;
using Framework.Utilities;
using Framework.AppDebug;

namespace Framework.Handlers
{
    /// <summary>
    /// A Singleton class that handles the server commands.
    /// It parses the server commands, processes them and sends the response to the server
    /// </summary>
    public class CommandHandler
    {
        #region Properties

        /// <summary>
        /// Returns the instance of the command handler object
        /// </summary>
        public static CommandHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CommandHandler();
                }

                return instance;
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Call Idle first to initiate the command handshake with the server. This method checks for internet connectivity to the server before proceeding 
        /// </summary>
        /// <returns></returns>
        public async Task InitiateCommandHandshake()
        {
            // Get the UDID for this device
            string udid = DataStore.GetValueFromLocalSettings(LocalDataConstants.Udid);
            Idle idle = new Idle(udid);
            
            // First check for connectivity to the mdm server
            if (await HttpHandler.IsServerReachable())
            {
                // Send the Idle command
                string serverCommand = await HttpHandler.PostDataToServerAsync(idle.ToString(), ServletConstants.NativeAppServlet);
                if (serverCommand == null)
                {
                    serverCommand = string.Empty;
                }
                await ProcessServerData(serverCommand);
            }
            else
            {
                AppLogger.Instance.WriteLogData("No connectivity to server exists. Working with local data...");
            }            
        }

        /// <summary>
        /// Processes the server data and generates a response to be sent to it
        /// </summary>
        /// <param name="requestString">Server command</param>
        /// <returns></returns>
        public async Task ProcessServerData(string requestString)
        {
            // Create a new request handler
            CommandRequest request = new CommandRequest();
            CommandResponse response = null;

            // Parse the request and do the necessary actions
            request.MakeRequest(requestString);
            if (!request.IsEndOfCommandExchange)
            {
                response = new CommandResponse();
                response.MakeResponse(request);
            }

            // Do the needed actions based on request type
            if (request.IsObjectCreationError == false && !request.IsEndOfCommandExchange)
            {
                await ProcessCommand(request, response);
                string serverCommand = await HttpHandler.PostDataToServerAsync(response.ToString(), ServletConstants.NativeAppServlet);
                await ProcessServerData(serverCommand);
            }
            else if (!request.IsEndOfCommandExchange)
            {
                // The request object could not be created, so only send the response back to the server
                string serverCommand = await HttpHandler.PostDataToServerAsync(response.ToString(), ServletConstants.NativeAppServlet);
                await ProcessServerData(serverCommand);
            }

            // Check if the last command of the exchange is received, so no need to send anything to server
            if (request.IsEndOfCommandExchange)
            {
                // Since the last command only exists, just call WipeDataIfKeySet method now
                await DataStore.WipeDataIfKeySet();                
            }
        }

        /// <summary>
        /// Handles a single server request. Mainly parses the request type property and calls appropriate command objects
        /// </summary>
        /// <param name="request">CommandRequest object</param>
        /// <param name="response">CommandResponse object</param>
        private async Task ProcessCommand(CommandRequest request, CommandResponse response)
        {
            Command theCommand = null;

            switch (request.RequestType)
            {
                case "AppCatalogSummary":
                    theCommand = new AppCatalogSummaryCommand();
                    break;
                case "AppNotificationCredential":
                    theCommand = new ChannelUriCommand();
                    break;
                case "LanguageLicense":
                    theCommand = new LanguageLicenseCommand();
                    break;
                case "GetLocation":
                    theCommand = new LocationingCommand();
                    break;
                case "SyncAgentSettings":
                    theCommand = new SyncAgentSettingsCommand();
                    break;
                case "SyncAppCatalog":
                    theCommand = new SyncAppCatalogCommand();
                    break;
                case "CorporateWipe":
                case "RemoveDevice":
                    theCommand = new WipeCommand();
                    break;
                default:
                    AppLogger.Instance.WriteLogData("Invalid request type : " + request.RequestType);
                    break;
            }

            if (theCommand != null)
            {
                await theCommand.DoCommand(request, response);
            }
        }

        #endregion

        #region Fields

        private static CommandHandler instance; // The singleton CommandHandler instance

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the CommandHandler class. Private since only this single instance of this class must exist.
        /// </summary>
        private CommandHandler()
        {

        }

        #endregion
    }
}
