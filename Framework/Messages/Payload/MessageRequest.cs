/*
 * Collects the fields of an outgoing message and serializes them to JSON with Json.NET. A new
 * request starts with the device id read from local settings and a fixed "WindowsPhone" platform.
 * Callers set the version and type through write-only properties, add key/value items to a nested
 * Request_Data dictionary, and call ToString to get the text to send. The optional status is
 * written only after something has set it.
 */
using Framework.AppDebug;
using Framework.Constants;
using Framework.Utilities;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Framework.Messages.Payload
{
   public class MessageRequest
    {
        protected string messageVersion;
        protected string udid;
        protected string messageRequestType;
        protected string devicePlatform;
        protected Request_Data messageRequest;
        protected string status;

        public string Status
        {
            set { status = value; }
        }

        /// <summary>
        /// The device id is read once here, so a request built before the id is stored in local
        /// settings keeps whatever the lookup returned at that moment.
        /// </summary>
        public MessageRequest()
        {
            udid = DataStore.GetValueFromLocalSettings(LocalDataConstants.Udid);
            devicePlatform = "WindowsPhone"; 
            messageVersion = string.Empty;
            messageRequestType = string.Empty;
            messageRequest = new Request_Data();
            status = null;
        }

        public string MessageVersion
        {
            set
            {
                messageVersion = value;
            }
        }

        public string MessageRequestType
        {
            set
            {
                messageRequestType = value;
            }
        }

        /// <summary>
        /// A repeated key overwrites the earlier value instead of throwing, so the last call for a
        /// key wins; a null key still throws from Dictionary.
        /// </summary>
        public void AddMessageRequestItem(string key, object value)
        {
            if (messageRequest.RequestData.ContainsKey(key))
            {
                messageRequest.RequestData[key] = value;
            }
            else
            {
                messageRequest.RequestData.Add(key, value);
            }
        }

        /// <summary>
        /// For a channel URI message this gives
        /// {"MsgRequestType":"AppNotificationCredential","DevicePlatform":"WindowsPhone","MsgVersion":"2.0","UDID":...,"MsgRequest":{"ChannelURI":...}},
        /// and "Status" is added only when it is non-null.
        /// </summary>
        public override string ToString()
        {
            Dictionary<string, object> request = new Dictionary<string, object>();
            request.Add("MsgRequestType", messageRequestType);
            request.Add("DevicePlatform", devicePlatform);
            request.Add("MsgVersion", messageVersion);
            request.Add("UDID", udid);

            if (messageRequest != null)
            {
                request.Add("MsgRequest", messageRequest.RequestData);
            }

            if (status != null)
            {
                request.Add("Status", status);
            }

            return JsonConvert.SerializeObject(request);
        }
    }

    /// <summary>
    /// Holds the item dictionary serialized under "MsgRequest"; its setter can replace the whole
    /// dictionary.
    /// </summary>
    public class Request_Data
    {
        protected Dictionary<string, object> requestData;

        public Request_Data()
        {
            requestData = new Dictionary<string, object>();
        }

        public Dictionary<string, object> RequestData
        {
            get { return requestData; }
            set { requestData = value; }
        }
    }
}
