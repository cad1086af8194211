using System.Threading.Tasks;
using Framework.Enrollment;
using Framework.Utilities;
using Newtonsoft.Json;
using Xunit;

namespace VelsaBex.Tests
{
    /// <summary>Launch: the start page follows what the phone stored before.</summary>
    public class LaunchTests : PhoneTest
    {
        private static void StoreLogin(EnrollmentState state)
        {
            new EnrollmentData { ServerUrl = ServerUrl, EnrollmentState = state }.StoreLoginData();
        }

        [Theory]
        [InlineData(EnrollmentState.Unenrolled, "DiscoverPage")]
        [InlineData(EnrollmentState.Authenticate, "DiscoverPage")]
        [InlineData(EnrollmentState.DeviceAuthorized, "EnrollPage")]
        [InlineData(EnrollmentState.SendingComplianceList, "AppListPage")]
        public void TheStartPageFollowsTheStoredEnrollmentState(EnrollmentState state, string page)
        {
            StoreLogin(state);
            Launch();
            Assert.Equal(page, Screen);
        }

        [Fact]
        public void APendingWipeIsCarriedOutBeforeTheStartPageOpens()
        {
            StoreLogin(EnrollmentState.Completed);
            DataStore.StoreValueInLocalSettings("WipeCommand", bool.TrueString);
            Launch();
            Assert.Equal("DiscoverPage", Screen);
            Assert.False(DataStore.ContainsKey("WipeCommand"));
        }

        [Fact]
        public async Task TheLegacyDataFileIsMigratedAndOpensTheAppsList()
        {
            await DataStore.StoreValueInLocalFileAsync("FensaNiaDataFile.txt", "{\"ServerUrl\":\"" + ServerUrl + "\",\"DeviceID\":\"legacy-1\"}");
            Launch();
            Assert.Equal("AppListPage", Screen);
            var migrated = JsonConvert.DeserializeObject<EnrollmentData>(DataStore.GetValueFromLocalSettings("LoginData"));
            Assert.Equal(EnrollmentState.CERTIFICATE_OBTAINED, migrated.EnrollmentState);
            Assert.Equal("legacy-1", DataStore.GetValueFromLocalSettings("UDID"));
            Assert.Equal(ServerUrl, DataStore.GetValueFromLocalSettings("ServerURL"));
        }
    }
}
