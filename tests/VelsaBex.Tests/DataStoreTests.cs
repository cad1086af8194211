using System.Threading.Tasks;
using Framework.Enrollment;
using Framework.Utilities;
using Newtonsoft.Json;
using Xunit;

namespace VelsaBex.Tests
{
    /// <summary>What the app keeps on the phone between runs.</summary>
    public class DataStoreTests : AppData
    {
        [Fact]
        public void EnrollmentDataIsStoredAndReadBackWithItsFrequentKeys()
        {
            var data = new EnrollmentData
            {
                ServerUrl = "https://localhost:9443",
                AuthMode = "ActiveDirectory",
                IsLanguagePackEnabled = true,
                EnrollmentState = EnrollmentState.DeviceAuthorized
            };
            data.DomainNameList = new System.Collections.Generic.List<string> { "corp", "lab" };
            data.StoreLoginData();
            data.PopulateFrequentKeys();

            var read = JsonConvert.DeserializeObject<EnrollmentData>(DataStore.GetValueFromLocalSettings("LoginData"));
            Assert.Equal(EnrollmentState.DEVICE_ENROLLMENT_COMPLETE, read.EnrollmentState);
            Assert.Equal(new[] { "corp", "lab" }, read.DomainNameList);
            Assert.Equal("https://localhost:9443", DataStore.GetValueFromLocalSettings("ServerURL"));
            Assert.Equal("True", DataStore.GetValueFromLocalSettings("IsLanguagePackEnabled"));
            Assert.False(DataStore.ContainsKey("UDID"));

            data.Udid = "udid-1";
            data.PopulateFrequentKeys();
            Assert.Equal("udid-1", DataStore.GetValueFromLocalSettings("UDID"));
        }

        [Fact]
        public async Task AppDataIsWipedOnlyWhenTheWipeKeyIsSet()
        {
            DataStore.StoreValueInLocalSettings("UDID", "udid-1");
            await DataStore.StoreValueInLocalFileAsync("ManagedApps", "[]");

            DataStore.StoreValueInLocalSettings("WipeCommand", bool.FalseString);
            await DataStore.WipeDataIfKeySet();
            Assert.True(DataStore.ContainsKey("UDID"));

            DataStore.StoreValueInLocalSettings("WipeCommand", bool.TrueString);
            await DataStore.WipeDataIfKeySet();
            Assert.False(DataStore.ContainsKey("UDID"));
            Assert.False(DataStore.ContainsKey("WipeCommand"));
            Assert.False(await DataStore.ContainsFile("ManagedApps"));
        }
    }
}
