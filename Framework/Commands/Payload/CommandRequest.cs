using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Framework.AppDebug;

namespace Framework.Commands.Payload
{
    /// <summary>
    /// Class to represent Request Object as per REST API
    /// </summary>
    public class CommandRequest
    {
        #region Protected Members

        protected string commandUUID;
        protected string commandVersion;

        protected Request_Data command;


        #endregion Protected Members

        #region Public Properties

        public bool IsObjectCreationError
        {
            get;
            set;
        }

        public bool IsEndOfCommandExchange
        {
            get;
            set;
        }

        /// <summary>
        /// Command UUID of the request
        /// </summary>
        public string CommandUUID
        {
            get { return commandUUID; }
        }

        /// <summary>
        /// Command Version of the command
        /// </summary>
        public string CommandVersion
        {
            get { return commandVersion; }
        }

        /// <summary>
        /// Type of the request
        /// </summary>
        public string RequestType
        {
            get
            {
                return command.RequestType;
            }
        }

        /// <summary>
        /// Key value pair of all the parammeters in the request
        /// The key is a case sensitive & unique for each request
        /// The value object can have array of objects
        /// </summary>
        public Dictionary<string, object> RequestData
        {
            get
            {
                return command.RequestData;
            }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Class CommandRequest Constructor set the default flags to false
        /// </summary>
        public CommandRequest()
        {
            IsObjectCreationError = false;
            IsEndOfCommandExchange = false;
        }

        #endregion Constructor

        #region Public Method

        /// <summary>
        /// The Commmand JSONObject is parsed and individual elements are stored in the
        /// private members of the class and are exposed as properties
        /// </summary>
        public void MakeRequest(string commandString)
        {
            if (commandString.Equals(Constants.ErrorConstants.ServerDoesNotExist))
            {
                /// To many consequtive errors will be tracked in the command servlet. Hence stop.
                IsEndOfCommandExchange = true;
                IsObjectCreationError = true;
            }
            else
            {
                command = new Request_Data();
                /// Command string as part of the engine also contains failure versions
                /// which we are not really interested in, hence just parse the command version
                /// and the request version alone
                InitializeObject(commandString);
            }
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// Parses the command JSONString to individual components of the
        /// Command ID, Version and its Payload. Though as per REST API standards
        /// a command can have multiple payloads, for simplicity sake a single
        /// command just has a single request object and one response object is sent
        /// back from the client
        /// </summary>
        /// <param name="cmdStr">JSONString for the command</param>
        private void InitializeObject(string cmdStr)
        {
            try
            {
                Dictionary<string, object> commandDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(cmdStr);
                if (commandDictionary.Count == 0)
                {
                    IsEndOfCommandExchange = true;
                    return;
                }
                else
                {
                    commandUUID = commandDictionary[Constants.CommandConstants.CommandUUID].ToString();
                    commandVersion = commandDictionary[Constants.CommandConstants.CommandVersion].ToString();

                    Dictionary<String, object> cmd = JsonConvert.DeserializeObject<Dictionary<string, object>>(commandDictionary[Constants.CommandConstants.Command].ToString());
                    command.RequestType = cmd[Constants.RequestResponseConstants.RequestType].ToString();
                    if (cmd.ContainsKey(Constants.RequestResponseConstants.RequestData))
                    {
                        command.RequestData = JsonConvert.DeserializeObject<Dictionary<string, object>>(cmd[Constants.RequestResponseConstants.RequestData].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                IsObjectCreationError = true;
                AppLogger.Instance.WriteLogData("Exception caught : "+ex.Message);
            }
        }

        #endregion Private Method

    }
}
