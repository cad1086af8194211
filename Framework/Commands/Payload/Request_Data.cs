using System;
using System.Collections.Generic;

namespace Framework.Commands.Payload
{
    /// <summary>
    /// Class to represent Request Object as per REST API
    /// </summary>
    public class Request_Data
    {
        #region Protected Members

        protected string requestType;
        protected Dictionary<string, Object> requestData;

        #endregion Protected Members

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Request_Data()
        {
            requestType = string.Empty;
            requestData = new Dictionary<string, Object>();
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Type of the request
        /// </summary>
        public string RequestType
        {
            get { return requestType; }
            set { requestType = value; }
        }

        /// <summary>
        /// Key value pair of all the parammeters in the request
        /// The key is a case sensitive & unique for each request
        /// The value object can have array of objects
        /// </summary>
        public Dictionary<string, Object> RequestData
        {
            get { return requestData; }
            set { requestData = value; }
        }

        #endregion Public Properties

    }
}
