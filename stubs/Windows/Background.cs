// Stand-in for the phone's Windows.ApplicationModel.Background API. Access is granted (with the status
// AccessStatus, which only a test sets to another); registrations are kept
// in AllTasks; RunAsync does what the phone does when a task's trigger fires: it creates the task by its entry
// point's class name, runs it until it completes (or its deferral does), then raises Completed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Windows.ApplicationModel.Background
{
    public interface IBackgroundTrigger
    {
    }

    public interface IBackgroundCondition
    {
    }

    public interface IBackgroundTask
    {
        void Run(IBackgroundTaskInstance taskInstance);
    }

    public interface IBackgroundTaskInstance
    {
        BackgroundTaskDeferral GetDeferral();
    }

    public enum BackgroundAccessStatus
    {
        Unspecified, AllowedWithAlwaysOnRealTimeConnectivity, AllowedMayUseActiveRealTimeConnectivity, Denied
    }

    public enum SystemConditionType { Invalid, UserPresent, UserNotPresent, InternetAvailable, InternetNotAvailable }

    public enum SystemTriggerType { Invalid, SmsReceived, UserPresent, UserAway, NetworkStateChange, InternetAvailable, ServicingComplete }

    public sealed class PushNotificationTrigger : IBackgroundTrigger
    {
    }

    public sealed class MaintenanceTrigger : IBackgroundTrigger
    {
        public MaintenanceTrigger(uint freshnessTime, bool oneShot)
        {
        }
    }

    public sealed class SystemTrigger : IBackgroundTrigger
    {
        public SystemTrigger(SystemTriggerType triggerType, bool oneShot)
        {
        }
    }

    public sealed class SystemCondition : IBackgroundCondition
    {
        public SystemCondition(SystemConditionType conditionType)
        {
        }
    }

    public static class BackgroundExecutionManager
    {
        /// <summary>The status that RequestAccessAsync answers.</summary>
        public static BackgroundAccessStatus AccessStatus { get; set; } = BackgroundAccessStatus.AllowedMayUseActiveRealTimeConnectivity;

        /// <summary>Grants access; as on the phone, the answer comes back later, from another thread.</summary>
        public static Task<BackgroundAccessStatus> RequestAccessAsync()
        {
            return Task.Run(() => AccessStatus);
        }
    }

    public sealed class BackgroundTaskBuilder
    {
        public string TaskEntryPoint { get; set; }

        public string Name { get; set; }

        public void SetTrigger(IBackgroundTrigger trigger)
        {
        }

        public void AddCondition(IBackgroundCondition condition)
        {
        }

        public BackgroundTaskRegistration Register()
        {
            var registration = new BackgroundTaskRegistration(Name, TaskEntryPoint);
            lock (BackgroundTaskRegistration.Registrations)
            {
                BackgroundTaskRegistration.Registrations[registration.TaskId] = registration;
            }
            return registration;
        }
    }

    public sealed class BackgroundTaskCompletedEventArgs : EventArgs
    {
    }

    public delegate void BackgroundTaskCompletedEventHandler(BackgroundTaskRegistration sender, BackgroundTaskCompletedEventArgs args);

    public sealed class BackgroundTaskDeferral
    {
        private readonly TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>();

        internal Task Completion { get { return completion.Task; } }

        public void Complete()
        {
            completion.TrySetResult(true);
        }
    }

    public sealed class BackgroundTaskRegistration
    {
        internal static readonly Dictionary<Guid, BackgroundTaskRegistration> Registrations = new Dictionary<Guid, BackgroundTaskRegistration>();

        internal BackgroundTaskRegistration(string name, string entryPoint)
        {
            TaskId = Guid.NewGuid();
            Name = name;
            EntryPoint = entryPoint;
        }

        public event BackgroundTaskCompletedEventHandler Completed;

        public Guid TaskId { get; private set; }

        public string Name { get; private set; }

        public string EntryPoint { get; private set; }

        public static IReadOnlyDictionary<Guid, BackgroundTaskRegistration> AllTasks
        {
            get
            {
                lock (Registrations)
                {
                    return new Dictionary<Guid, BackgroundTaskRegistration>(Registrations);
                }
            }
        }

        public void Unregister(bool cancelTask)
        {
            lock (Registrations)
            {
                Registrations.Remove(TaskId);
            }
        }

        /// <summary>
        /// Runs the task as the phone does when its trigger fires: an instance of the entry point's class runs
        /// on a background thread until it returns or its deferral completes; then Completed is raised.
        /// </summary>
        public Task RunAsync()
        {
            return Task.Run(async () =>
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(assembly => assembly.GetType(EntryPoint))
                    .FirstOrDefault(found => found != null);
                if (type == null)
                {
                    throw new TypeLoadException("No background task class " + EntryPoint);
                }
                var instance = new BackgroundTaskInstance();
                ((IBackgroundTask)Activator.CreateInstance(type)).Run(instance);
                if (instance.Deferral != null)
                {
                    await instance.Deferral.Completion;
                }
                var completed = Completed;
                if (completed != null)
                {
                    completed(this, new BackgroundTaskCompletedEventArgs());
                }
            });
        }

        private sealed class BackgroundTaskInstance : IBackgroundTaskInstance
        {
            public BackgroundTaskDeferral Deferral { get; private set; }

            public BackgroundTaskDeferral GetDeferral()
            {
                Deferral = new BackgroundTaskDeferral();
                return Deferral;
            }
        }
    }
}
