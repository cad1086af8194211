using System;
using System.Linq;
using Framework.Utilities;
using PhoneStandIn;
using Xunit;

namespace VelsaBex.Tests
{
    /// <summary>Discover, Authenticate and Enroll, as a user goes through them.</summary>
    public class EnrollmentTests : PhoneTest
    {
        [Fact]
        public void DiscoverChecksItsFieldsAndShowsTheServersError()
        {
            Launch();
            Phone.Tap("ContinueButton");
            Phone.Type("ReadServerName", new Uri(ServerUrl).Host);
            Phone.Tap("ContinueButton");
            Phone.Type("ReadServerPort", new Uri(ServerUrl).Port.ToString());
            Phone.Type("UserEmail", "anna@");
            Phone.Tap("ContinueButton");
            Discover("nobody@velsabex.example");
            Phone.Type("ReadServerPort", "1");
            Phone.Tap("ContinueButton");

            Assert.Equal(new[]
            {
                "Error: Enter a valid server name.",
                "Error: Enter a valid server port.",
                "Error: Enter a valid email address.",
                "Error: Enter a valid email address.",
                "Error: The MDM server cannot be reached. Check the server name, the port and the network."
            }, Shown);
            Assert.Equal("DiscoverPage", Screen);
        }

        [Fact]
        public void AManagedPhoneGetsItsUdidAndOpensTheAppsList()
        {
            Launch();
            Discover("anna@velsabex.example");
            Assert.Equal("AuthenticatePage", Screen);
            Assert.Equal(System.Windows.Visibility.Collapsed, Phone.Find<System.Windows.Controls.TextBox>("UserADName").Visibility);
            Phone.Type("UserOTP", "123456");
            Phone.Tap("ContinueButton");

            Assert.Equal("AppListPage", Screen);
            Assert.Empty(Shown);
            Assert.True(DataStore.ContainsKey("UDID"));
            Assert.Equal("True", DataStore.GetValueFromLocalSettings("IsLanguagePackEnabled"));
        }

        [Fact]
        public void EachAuthModeChecksItsFields()
        {
            Launch();
            Discover("ben@velsabex.example");
            Phone.Tap("ContinueButton");
            Phone.Type("UserOTP", "000000");
            Phone.Tap("ContinueButton");
            Phone.Back();
            Discover("carl@velsabex.example");
            Assert.True(Enabled("UserADDomainName"));
            Phone.Type("UserADName", "carl");
            Phone.Type("UserADPassword", "Secret1");
            Phone.Type("UserADDomainName", "elsewhere");
            Phone.Tap("ContinueButton");
            Phone.Type("UserADDomainName", "lab");
            Phone.Type("UserADPassword", "wrong");
            Phone.Tap("ContinueButton");
            Phone.Back();
            Discover("eve@velsabex.example");
            Phone.Type("UserADName", "eve");
            Phone.Type("UserADPassword", "Secret3");
            Phone.Tap("ContinueButton");
            Assert.Equal("corp", Text("UserADDomainName"));
            Assert.False(Enabled("UserADDomainName"));

            string invalid = "Error: The credentials are not valid. Check them and try again.";
            Assert.Equal(Enumerable.Repeat(invalid, 5), Shown);
            Assert.Equal("AuthenticatePage", Screen);
        }

        [Fact]
        public void AnUnmanagedPhoneEnrollsThroughTheWorkplaceAndOpensTheAppsList()
        {
            Launch();
            Discover("carl@velsabex.example");
            Phone.Type("UserADName", "carl");
            Phone.Type("UserADPassword", "Secret1");
            Phone.Type("UserADDomainName", "corp");
            Phone.Tap("ContinueButton");

            Assert.Equal("EnrollPage", Screen);
            Assert.StartsWith(ServerUrl, Text("ServerAddress"));
            Assert.False(Phone.Tap("OpenWorkplaceButton"));
            Phone.Tap("CopyServerButton");
            Assert.Equal(Text("ServerAddress"), System.Windows.Clipboard.GetText());
            Phone.Tap("CopyOTPButton");
            Assert.Equal(Text("ServerOTP"), System.Windows.Clipboard.GetText());
            Assert.True(Phone.Tap("OpenWorkplaceButton"));
            Assert.Equal("ms-settings-workplace://", Windows.System.Launcher.LaunchedUris.Last().OriginalString);

            Launch();
            Assert.Equal("EnrollPage", Screen);
            Assert.True(Phone.Tap("CompleteEnrollmentButton"));

            Assert.Equal("AppListPage", Screen);
            Assert.Empty(Shown);
            Assert.Equal("False", DataStore.GetValueFromLocalSettings("IsLanguagePackEnabled"));
        }
    }
}
