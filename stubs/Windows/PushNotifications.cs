// Stand-in for the phone's Windows.Networking.PushNotifications API: each channel gets a URI of its own.
using System;
using System.Threading.Tasks;

namespace Windows.Networking.PushNotifications
{
    public sealed class PushNotificationChannel
    {
        internal PushNotificationChannel(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; private set; }
    }

    public static class PushNotificationChannelManager
    {
        public static Task<PushNotificationChannel> CreatePushNotificationChannelForApplicationAsync()
        {
            return Task.FromResult(new PushNotificationChannel("https://push.velsabex.invalid/channel/" + Guid.NewGuid().ToString("N")));
        }
    }
}
