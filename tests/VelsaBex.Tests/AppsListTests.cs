using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Framework.Enrollment;
using Framework.Utilities;
using PhoneStandIn;
using Xunit;

namespace VelsaBex.Tests
{
    /// <summary>The apps list, the app page and the background tasks of an enrolled phone.</summary>
    public class AppsListTests : PhoneTest
    {
        private async Task<string> LaunchEnrolled()
        {
            string udid = await RegisterManagedPhone();
            new EnrollmentData { ServerUrl = ServerUrl, Udid = udid, EnrollmentState = EnrollmentState.Completed }.StoreLoginData();
            Launch();
            return udid;
        }

        [Fact]
        public async Task TheAppsListShowsTheCatalogAfterTheCheckIn()
        {
            await LaunchEnrolled();

            Assert.Equal("AppListPage", Screen);
            Assert.Equal(new[] { "Expenses 2.1", "Field Maps 5.2", "Trip Planner 1.0" }, Items("NewAppsListBox"));
            Assert.Equal(new[] { "Timesheet 3.0" }, Items("UpdateAppsListBox"));
            Assert.Equal(new[] { "Company News 1.4" }, Items("InstalledAppsListBox"));
            Assert.Equal(new[] { "Yet to install 4", "Installed 1" }, Items("InstallationStatusListBox"));
            Assert.Equal(new[] { "Business 1", "Productivity 1", "News & Weather 1", "Travel 2" }, Items("CategoryListBox"));
            Assert.Equal(3, Windows.ApplicationModel.Background.BackgroundTaskRegistration.AllTasks.Count);

            Phone.TapAppBar("about");
            Assert.Equal("About Company Hub: COMPANY HUB\nVersion : 1.5.0.0", Shown.Single().Replace("\r", string.Empty));
        }

        [Fact]
        public async Task AnAppIsInstalledOnlyWhenConfirmedAndShowsAsInstalledAfterAPush()
        {
            await LaunchEnrolled();
            Phone.Pick("NewAppsListBox", 0);
            Assert.Equal("AppPage", Screen);
            Assert.Equal("Expenses", Text("AppPageTitle"));
            Assert.Equal("Install", Text("InstallButton"));

            Answers.Enqueue(MessageBoxResult.Cancel);
            Phone.Tap("InstallButton");
            Assert.Equal("Install", Text("InstallButton"));
            Phone.Tap("InstallButton");
            Assert.Equal("Installing...", Text("InstallButton"));
            Assert.False(Enabled("InstallButton"));
            Assert.Equal(new[]
            {
                "App Installation: Do you want to install Expenses?",
                "App Installation: Do you want to install Expenses?",
                "App Installation: The install request has been sent. The app will be installed shortly."
            }, Shown);

            Phone.Back();
            Phone.Pick("UpdateAppsListBox", 0);
            Assert.Equal("Update", Text("InstallButton"));
            Phone.Tap("InstallButton");
            Phone.Back();
            Assert.Equal(new[] { "Expenses 2.1", "Field Maps 5.2", "Trip Planner 1.0" }, Items("NewAppsListBox"));

            Phone.RunTask("PushNotificationHandler");

            Assert.Equal(new[] { "Field Maps 5.2", "Trip Planner 1.0" }, Items("NewAppsListBox"));
            Assert.Empty(Items("UpdateAppsListBox"));
            Assert.Equal(new[] { "Expenses 2.1", "Timesheet 3.0", "Company News 1.4" }, Items("InstalledAppsListBox"));
            Assert.Equal(new[] { "Yet to install 2", "Installed 3" }, Items("InstallationStatusListBox"));
        }

        [Fact]
        public async Task MaintenanceAndServicingTasksCheckIn()
        {
            string udid = await LaunchEnrolled();
            await Queue(udid, "RebootDevice");
            Phone.RunTask("MaintenanceTriggerHandler");
            await Queue(udid, "RebootDevice");
            Phone.RunTask("ServicingCompleteHandler");

            Assert.Equal(2, (await Responses(udid)).Count(r => (string)r["CommandResponse"]["ResponseType"] == "RebootDevice"));
            Assert.True(Phone.IsRunning);
        }
    }
}
