using Windows.ApplicationModel.Background;

namespace BackgroundTaskHandler
{
    /// <summary>
    /// Background task that checks in with the MDM server when a push notification arrives
    /// </summary>
    public sealed class PushNotificationHandler : IBackgroundTask
    {
        public void Run(IBackgroundTaskInstance taskInstance)
        {
            BackgroundCheckIn.Run(taskInstance);
        }
    }
}
