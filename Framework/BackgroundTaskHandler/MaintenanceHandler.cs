using Windows.ApplicationModel.Background;

namespace BackgroundTaskHandler
{
    /// <summary>
    /// Background task that checks in with the MDM server when the maintenance trigger fires
    /// </summary>
    public sealed class MaintenanceHandler : IBackgroundTask
    {
        public void Run(IBackgroundTaskInstance taskInstance)
        {
            BackgroundCheckIn.Run(taskInstance);
        }
    }
}
