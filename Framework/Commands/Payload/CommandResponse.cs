using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Framework.Utilities;
using Framework.Constants;

namespace Framework.Commands.Payload
{
    /// <summary>
    /// Class to represent Response Object as per REST API
    /// </summary>
    public class CommandResponse
    {
        #region Protected Members

        protected string status;
        protected string udid;
        protected string commandUUID;
        protected string commandVersion;
        protected Response_Data commandResponse;

        #endregion Protected Members

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CommandResponse()
        {
            status = string.Empty;
            udid = string.Empty;
            commandUUID = string.Empty;
            commandVersion = string.Empty;
            commandResponse = new Response_Data();
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Status of the response
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Type of the response
        /// </summary>
        public string ResponseType
        {
            get
            {
                return commandResponse.ResponseType;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Method to add a Key Value pair to the commandResponse object
        /// </summary>
        /// <param name="key">A unique value in the dictonary object</param>
        /// <param name="value">can be a object or an array</param>
        public void AddResponseDataItem(string key, object value)
        {
            if (commandResponse.ResponseData.ContainsKey(key))
            {
                commandResponse.ResponseData[key] = value;
            }
            else
            {
                commandResponse.ResponseData.Add(key, value);
            }
        }

        /// <summary>
        /// For each command of type Response, this method should be used to set the
        /// command UUID, Version and the response type
        /// </summary>
        /// <param name="request"></param>
        public void MakeResponse(CommandRequest request)
        {
            udid = DataStore.GetValueFromLocalSettings(LocalDataConstants.Udid);

            commandUUID = request.CommandUUID;
            commandVersion = request.CommandVersion;

            commandResponse.ResponseType = request.RequestType;

            /// Once it has been determined that the request is valid, then the
            /// response status is set as Acknowledged, else an Error Response has to be
            /// set
            if (!request.IsObjectCreationError)
            {
                status = Constants.ResponseStatus.Acknowledged;
            }
            else
            {
                status = Constants.ResponseStatus.Error;
            }

        }

        #endregion Public Methods

        #region Override Methods

        /// <summary>
        /// Converts the Response to a Dictionary and prints it as JSON String
        /// </summary>
        /// <returns>Returns a JSON string of the response</returns>
        public override string ToString()
        {
            Dictionary<string, Object> dictionary = new Dictionary<string, Object>();
            dictionary.Add(Constants.RequestResponseConstants.Status, status);
            dictionary.Add(Constants.DeviceRegistrationConstants.Udid, udid);
            dictionary.Add(Constants.CommandConstants.CommandUUID, commandUUID);
            dictionary.Add(Constants.CommandConstants.CommandVersion, commandVersion);

            if (commandResponse != null)
            {
                dictionary.Add("CommandResponse", commandResponse.ToDictionary());                
            }

            return JsonConvert.SerializeObject(dictionary);
        }

        #endregion
    }
}
