using Framework.AppDebug;
using Framework.Constants;
using System;
using System.Threading.Tasks;
using Windows.ApplicationModel.Background;

namespace Framework.Utilities
{
    public sealed class BackgroundTaskInitializer
    {
        public event BackgroundTaskCompletedEventHandler PushNotificationTaskCompleted;

        public event BackgroundTaskCompletedEventHandler MaintenanceTaskCompleted;

        public event BackgroundTaskCompletedEventHandler ServicingTaskCompleted;

        public async Task InitializePushNotificationHandlerTask()
        {
            PushNotificationTrigger ptrigger = new PushNotificationTrigger();

            //Get the currently registered tasks, if the background task is not already registered
            //then only register it again. 
            if (isAlreadyRegistered(BackgroundTaskConstants.PushNotificationHandler) == false)
            {
                await RegisterBackgroundTask(BackgroundTaskConstants.PushNotificationHandlerClassName, //Path to the class containing the background task's entry point
                                   BackgroundTaskConstants.PushNotificationHandler,   //The name of the background task
                                    ptrigger,  //The intended trigger for the background task
                                    null /* If there is a condition, pass it here. We are not passing any condition
                                            for the push notification handler */);
            }
            else
            {
                UnRegisterBackgroundTask(BackgroundTaskConstants.PushNotificationHandler);
                await RegisterBackgroundTask(BackgroundTaskConstants.PushNotificationHandlerClassName, //Path to the class containing the background task's entry point
                                   BackgroundTaskConstants.PushNotificationHandler,   //The name of the background task
                                    ptrigger,  //The intended trigger for the background task
                                    null /* If there is a condition, pass it here. We are not passing any condition
                                            for the push notification handler */);
            }
        }

        public async Task InitializeMaintenanceHandlerTask(uint waitInterval)
        {
            // The background task handler will run only when the internet connection is available
            SystemCondition networkCondition = new SystemCondition(SystemConditionType.InternetAvailable);
            MaintenanceTrigger trigger = new MaintenanceTrigger(waitInterval, false);

            //Get the currently registered tasks, if the background task is not already registered
            //then only register it again. 
            if (isAlreadyRegistered(BackgroundTaskConstants.MaintenanceTriggerHandler) == false)
            {
                await RegisterBackgroundTask(BackgroundTaskConstants.MaintenanceClassName, //Path to the class containing the background task's entry point
                                   BackgroundTaskConstants.MaintenanceTriggerHandler,   //The name of the background task
                                    trigger,  //The intended trigger for the background task
                                    networkCondition /* If there is a condition, pass it here. We are passing internet connection availability
                                            as a condition for the service handler to run */ );
            }
            else
            {
                UnRegisterBackgroundTask(BackgroundTaskConstants.MaintenanceTriggerHandler);
                await RegisterBackgroundTask(BackgroundTaskConstants.MaintenanceClassName, //Path to the class containing the background task's entry point
                                   BackgroundTaskConstants.MaintenanceTriggerHandler,   //The name of the background task
                                    trigger,  //The intended trigger for the background task
                                    networkCondition /* If there is a condition, pass it here. We are passing internet connection availability
                                            as a condition for the service handler to run */ );
            }

        }

        public async Task InitializeServicingCompleteTask()
        {
            // The background task will run only when the device's operating system is successfully updated
            SystemTrigger trigger = new SystemTrigger(SystemTriggerType.ServicingComplete, false);

            //Get the currently registered tasks, if the background task is not already registered
            //then only register it again. 
            if (isAlreadyRegistered(BackgroundTaskConstants.ServicingCompleteTask) == false)
            {
                await RegisterBackgroundTask(BackgroundTaskConstants.ServicingCompleteTaskClassName, BackgroundTaskConstants.ServicingCompleteTask,
                                    trigger, null);
            }
            else
            {
                UnRegisterBackgroundTask(BackgroundTaskConstants.ServicingCompleteTask);
                await RegisterBackgroundTask(BackgroundTaskConstants.ServicingCompleteTaskClassName, BackgroundTaskConstants.ServicingCompleteTask,
                                    trigger, null);
            }
        }

        /// <summary>
        /// Registers a background task with the specified taskEntryPoint, name, trigger, and condition.
        /// The task isn't registered if the app doesn't have access to background tasks.
        /// </summary>
        /// <param name="entryPoint">Task entry point for the background task</param>
        /// <param name="name">A name for the background task.</param>
        /// <param name="trigger">The trigger for the background task.</param>
        /// <param name="condition">An optional conditional event that must be true for the task to fire.</param>
        private async Task RegisterBackgroundTask(String entryPoint, String name,
                                                            IBackgroundTrigger trigger,
                                                            SystemCondition condition)
        {
            // Access has been previously granted.
            BackgroundAccessStatus access = await BackgroundExecutionManager.RequestAccessAsync();
            if (access == BackgroundAccessStatus.AllowedWithAlwaysOnRealTimeConnectivity || access == BackgroundAccessStatus.AllowedMayUseActiveRealTimeConnectivity)
            {
                // Register the background task.
                BackgroundTaskBuilder builder = new BackgroundTaskBuilder();
                builder.TaskEntryPoint = entryPoint;
                builder.Name = name;
                builder.SetTrigger(trigger);

                // Register background task. 
                // A conditional event must be true for the task to fire. We are not passing any condition
                // for the push notification handler. 
                if (condition != null)
                {
                    builder.AddCondition(condition);
                }

                try
                {
                    AppLogger.Instance.WriteLogData("Calling Register() Method...");
                    BackgroundTaskRegistration task = builder.Register();

                    // Register the handler for the task completion
                    if (task.Name.Equals(BackgroundTaskConstants.PushNotificationHandler))
                    {
                        task.Completed += PushNotificationTask_Completed;
                    }
                    else if (task.Name.Equals(BackgroundTaskConstants.MaintenanceTriggerHandler))
                    {
                        task.Completed += MaintenanceTask_Completed;
                    }
                    else if (task.Name.Equals(BackgroundTaskConstants.ServicingCompleteTask))
                    {
                        task.Completed += ServicingCompleteTask_Completed;
                    }

                    AppLogger.Instance.WriteLogData("Registered task : " + task.Name);
                }
                catch (Exception e)
                {
                    AppLogger.Instance.WriteLogData("Exception caught : " + e.Message);
                }
            }
        }

        // Do customization as required for servicing complete handler.
        private void ServicingCompleteTask_Completed(BackgroundTaskRegistration sender, BackgroundTaskCompletedEventArgs args)
        {
            ServicingTaskCompleted?.Invoke(sender, args);
        }

        // Do customization as required for maintenance handler.
        private void MaintenanceTask_Completed(BackgroundTaskRegistration sender, BackgroundTaskCompletedEventArgs args)
        {
            MaintenanceTaskCompleted?.Invoke(sender, args);
        }

        // Do customization as required for push notification handler.
        private void PushNotificationTask_Completed(BackgroundTaskRegistration sender, BackgroundTaskCompletedEventArgs args)
        {
            PushNotificationTaskCompleted?.Invoke(sender, args);
        }


        private void UnRegisterBackgroundTask(String taskName)
        {
            var iter = BackgroundTaskRegistration.AllTasks.GetEnumerator();
            while (iter.MoveNext())
            {
                var t = iter.Current.Value;
                if (t.Name.Equals(taskName, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // Specifying parameter as true will cancel the background task if it is in the middle of execution. 
                        AppLogger.Instance.WriteLogData("Unregistering task : " + t.Name);
                        t.Unregister(true);
                        AppLogger.Instance.WriteLogData("Unregister COMPLETE.");
                    }
                    catch (Exception ex)
                    {
                        AppLogger.Instance.WriteLogData("Exception caught : " + ex.Message);
                    }
                }
            }
        }

        private bool isAlreadyRegistered(String taskName)
        {

            foreach (var currentTask in BackgroundTaskRegistration.AllTasks)
            {
                if (currentTask.Value.Name.Equals(taskName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
