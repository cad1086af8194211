using System.Threading.Tasks;
using Framework.Commands.Payload;

namespace Framework.Commands
{
    /// <summary>
    /// Base class of the commands that carry out a server request
    /// </summary>
    public abstract class Command
    {
        #region Public Methods

        /// <summary>
        /// Carries out the request and fills in the response
        /// </summary>
        /// <param name="request">The command request</param>
        /// <param name="response">The command response</param>
        public abstract Task DoCommand(CommandRequest request, CommandResponse response);

        #endregion
    }
}
