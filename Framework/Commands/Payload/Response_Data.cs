using System;
using System.Collections.Generic;

namespace Framework.Commands.Payload
{
    /// <summary>
    /// Class to represent Response Object as per REST API
    /// </summary>
    public class Response_Data
    {
        #region Protected Members

        protected string responseType;
        protected Dictionary<string, Object> responseData;

        #endregion Protected Members

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Response_Data()
        {
            responseType = string.Empty;
            responseData = new Dictionary<string, Object>();
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Type of the response
        /// </summary>
        public string ResponseType
        {
            get { return responseType; }
            set { responseType = value; }
        }

        /// <summary>
        /// Key value pair of all the parammeters in the response
        /// The key is a case sensitive & unique for each response
        /// The value object can have array of objects
        /// </summary>
        public Dictionary<string, Object> ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        #endregion Public Properties

        #region Internal Methods

        /// <summary>
        /// Converts the response type and data to a dictionary
        /// </summary>
        /// <returns>Dictionary holding the response type and the response data</returns>
        internal Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            dictionary.Add("ResponseType", responseType);
            dictionary.Add("ResponseData", responseData);

            return dictionary;
        }

        #endregion
    
    }
}
