using System.Threading.Tasks;
namespace Framework.Constants
{
    /// <summary>
    /// A static class defining all the background tasks used by the app.
    /// </summary>
    public sealed class BackgroundTaskConstants
    {
        #region Constructor

        private BackgroundTaskConstants()
        {
        }

        #endregion

        #region Push Notification Handler Constants
        public const string PushNotificationHandlerClassName = "BackgroundTaskHandler.PushNotificationHandler";
        public const string PushNotificationHandler = "PushNotificationHandler";
        #endregion

        #region Maintenance Task Trigger Constants
        public const string MaintenanceClassName = "BackgroundTaskHandler.MaintenanceHandler";
        public const string MaintenanceTriggerHandler = "MaintenanceTriggerHandler";
        public const uint MaintenanceWaitIntervalMinutes = 1440;

        #endregion
        
        #region Agent Update Servicing Complete

        public const string ServicingCompleteTaskClassName = "BackgroundTaskHandler.ServicingCompleteHandler";
        public const string ServicingCompleteTask = "ServicingCompleteHandler";

        #endregion
    }
}
