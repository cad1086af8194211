using Framework.Messages.Payload;
using System.Threading.Tasks;

namespace Framework.Messages
{
    /// <summary>
    /// A helper class that supports all other message classes. This class does not do much, 
    /// but can be used to hold any information shared across different message types.
    /// </summary>
    public class Message
    {
        #region Methods

        /// <summary>
        /// The method that needs to be overridden in all subclasses that need to construct a Message request object...
        /// </summary>
        /// <returns></returns>
        public virtual async Task<MessageRequest> MakeMessageRequest()
        {
            return null;
        }

        #endregion
    }
}
