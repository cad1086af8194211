using Windows.ApplicationModel.Background;

namespace BackgroundTaskHandler
{
    /// <summary>
    /// Background task that checks in with the MDM server when an update of the app or the phone completes
    /// </summary>
    public sealed class ServicingCompleteHandler : IBackgroundTask
    {
        public void Run(IBackgroundTaskInstance taskInstance)
        {
            BackgroundCheckIn.Run(taskInstance);
        }
    }
}
