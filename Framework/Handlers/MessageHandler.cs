using Framework.Messages.Payload;
using Framework.Utilities;
using System;
using System.Threading.Tasks;

namespace Framework.Handlers
{
    /// <summary>
    /// This class acts as a singleton and sends all messages to the server and waits for the responses back.
    /// Basically deals with the transport aspect of communication. 
    /// The message payload handling is taken care of by different message type objects.
    /// </summary>
    public class MessageHandler
    {
        #region Properties

        /// <summary>
        /// Returns the instance of the message handler object. This is a singleton class.
        /// </summary>
        public static MessageHandler Instance
        {
            get
            {
                // Created on first access; every later access returns this same object.
                if (instance == null)
                {
                    instance = new MessageHandler();
                }

                return instance;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Calls the HttpHandler method to send the request message to the server and waits for the response result.
        /// </summary>
        /// <param name="message">MessageRequest object which represents the request to be sent to the server.</param>
        /// <param name="servlet">The servlet path on the server to which the message should be sent</param>
        /// <returns></returns>
        public async Task<MessageResponse> SendMessageToServer(MessageRequest message, string servlet)
        {
            // The request is serialized through its ToString. If the post throws, the exception
            // reaches the caller and no MessageResponse is built.
            string resultStr = await HttpHandler.PostDataToServerAsync(message.ToString(), servlet);
            // The reply text is passed to MakeResponse exactly as returned. Nothing here checks
            // for empty content first.
            MessageResponse result = new MessageResponse();
            result.MakeResponse(resultStr);
            return result;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the MessageHandler class. Private since only this single instance of this class must exist.
        /// </summary>
        private MessageHandler()
        { }

        #endregion

        #region Fields

        private static MessageHandler instance; // The singleton MessageHandler instance.

        #endregion



    }
}
