using System;
using Framework.AppDebug;
using Framework.Handlers;
using Windows.ApplicationModel.Background;

namespace BackgroundTaskHandler
{
    /// <summary>
    /// The work of the app's background tasks: a check-in with the MDM server that carries out its commands
    /// </summary>
    internal static class BackgroundCheckIn
    {
        /// <summary>
        /// Checks in with the server and completes the task instance when the command exchange ends
        /// </summary>
        /// <param name="taskInstance">The running background task</param>
        internal static async void Run(IBackgroundTaskInstance taskInstance)
        {
            BackgroundTaskDeferral deferral = taskInstance.GetDeferral();
            try
            {
                await CommandHandler.Instance.InitiateCommandHandshake();
            }
            catch (Exception ex)
            {
                AppLogger.Instance.WriteLogData("Exception caught in background check-in : " + ex.Message);
            }
            finally
            {
                deferral.Complete();
            }
        }
    }
}
