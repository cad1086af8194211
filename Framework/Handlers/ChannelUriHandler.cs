using System;
using System.Threading.Tasks;
using Windows.Networking.PushNotifications;
using Framework.Constants;
using Framework.Utilities;

namespace Framework.Handlers
{
    public class ChannelUriHandler
    {
        private PushNotificationChannel channel;

        public async Task<string> RequestNewChannelUriAsync()
        {
            channel = await PushNotificationChannelManager.CreatePushNotificationChannelForApplicationAsync();
            return channel.Uri;
        }

        public void StoreChannelUri(string channelUri)
        {
            DataStore.StoreValueInLocalSettings(LocalDataConstants.ChannelUri, channelUri);
        }

        public string GetCurrentChannelUriFromLocal()
        {
            if (DataStore.ContainsKey(LocalDataConstants.ChannelUri))
            {
                return DataStore.GetValueFromLocalSettings(LocalDataConstants.ChannelUri);
            }
            return null;
        }
    }
}
