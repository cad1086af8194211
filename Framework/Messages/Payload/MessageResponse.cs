/*
 * Parses a server reply from JSON into a response type, a status, a version and a data dictionary.
 * A caller creates a MessageResponse, passes the raw text to MakeResponse, then checks
 * IsObjectCreationError before using ResponseType or ResponseData. Any parse failure becomes that
 * flag plus a single "ErrorKey" entry instead of an exception.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Framework.AppDebug;

namespace Framework.Messages.Payload
{
    public class MessageResponse
    {
        protected string messageResponseType;
        protected string status;
        protected string messageVersion;
        protected Response_Data messageResponse;
        public bool IsObjectCreationError { get; set; }
        public string ResponseType
        {
            get { return messageResponseType; }
        }

        /// <summary>
        /// Returns the live dictionary, so changes the caller makes show up in later reads.
        /// </summary>
        public Dictionary<string, object> ResponseData
        {
            get { return messageResponse.ResponseData; }
        }

        public string Status
        {
            get { return status; }
        }
        public MessageResponse()
        {
            messageResponseType = string.Empty;
            status = string.Empty;
            messageVersion = string.Empty;
            messageResponse = new Response_Data();
            IsObjectCreationError = false;
        }
        
        /// <summary>
        /// The parameter shares the field's name, so the field is reached through
        /// this.messageResponse. "MsgResponseType" and "Status" must be present and non-null,
        /// because a missing key or a null value throws and falls into the catch.
        /// </summary>
        internal void MakeResponse(string messageResponse)
        {
            try
            {
                Dictionary<string, object> deserializedObject = JsonConvert.DeserializeObject<Dictionary<string, object>>(messageResponse);
                messageResponseType = deserializedObject["MsgResponseType"].ToString();
                if (deserializedObject.ContainsKey("MsgResponse"))
                {
                    // The nested object is turned back into JSON text and parsed a second time to
                    // get a plain dictionary.
                    this.messageResponse.ResponseData = JsonConvert.DeserializeObject<Dictionary<string, object>>(deserializedObject["MsgResponse"].ToString());
                }
                status = deserializedObject["Status"].ToString();
                // For example, a Status of "ERROR" sets the flag without an exception, keeps the
                // type and data already read, and skips MsgVersion.
                if (status.Equals("Error", StringComparison.OrdinalIgnoreCase))
                {
                    IsObjectCreationError = true;
                }
                else
                {
                    if (deserializedObject.ContainsKey("MsgVersion"))
                    {
                        messageVersion = deserializedObject["MsgVersion"].ToString();
                    }
                }
            }

            catch (Exception ex)
            {
                // Any data parsed before the failure is discarded. Null input gets its own error
                // key, separate from malformed or incomplete text.
                IsObjectCreationError = true;
                this.messageResponse.ResponseData = new Dictionary<string, object>();
                if (messageResponse == null)
                {
                    this.messageResponse.ResponseData.Add("ErrorKey", "dc.mdm.server.response_null");
                }
                else
                {
                    this.messageResponse.ResponseData.Add("ErrorKey", "dc.mdm.unknown");
                }
                AppLogger.Instance.WriteLogData("Exception caught : "+ex.Message); 
            }
        }
    }
    public class Response_Data
    {
        protected Dictionary<string, object> responseData;

        public Response_Data()
        {
            responseData = new Dictionary<string, object>();
        }

        public Dictionary<string, object> ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }
    }
}
