/*
 * Collects a server name, port and email address, checks them locally and then checks that the
 * server answers, sends a discover request, and fills a shared EnrollmentData record from the
 * reply before moving on to AuthenticatePage. The enrollmentData field is the state that ties the
 * methods together: the constructor seeds it, validation sets its server URL, the Continue handler
 * sets the email, and ProcessDiscoverResponse copies the server's answers into it. The steps run
 * in a fixed order: trim, validate, send, process, navigate. OnNavigatedFrom then hands the record
 * to the next page.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using VelsaBex.Resources;
using System.Threading.Tasks;
using Framework.Messages;
using Newtonsoft.Json;
using VelsaBex.Utilities;
using Framework.AppDebug;
using Framework.Handlers;
using Framework.Utilities;
using Framework.Enrollment;
using Framework.Constants;

namespace VelsaBex
{
    public partial class DiscoverPage : PhoneApplicationPage
    {
        /// <summary>
        /// Enrollment record built up across this page's steps and handed to AuthenticatePage when
        /// the page is left.
        /// </summary>
        private EnrollmentData enrollmentData;
        
        // Constructor
        public DiscoverPage()
        {
            InitializeComponent();

            AppLogger.Instance.WriteLogData("Opening DiscoverPage...");

            // Each new page starts a fresh record in the unenrolled state, tagged with the running
            // agent version.
            enrollmentData = new EnrollmentData();
            enrollmentData.EnrollmentState = EnrollmentState.Unenrolled;
            enrollmentData.AgentVersion = AgentProperties.GetCurrentAgentVersion();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Runs on every navigation away from the page, not only after a successful discover.
            // Login data is stored and keys populated before the record is handed over.
            enrollmentData.StoreLoginData();
            enrollmentData.PopulateFrequentKeys();

            // Only an AuthenticatePage target receives the record. For any other target, the
            // storing above still happens.
            var page = e.Content as AuthenticatePage;

            if (page != null)
            {
                page.Enrollment = enrollmentData;
            }
        }
     
        private async void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            // Trimming first means stray spaces neither fail the checks below nor get sent in the
            // URL or the message.
            SanitizeTextBoxData();

            if (await ValidateDiscoverData())
            {
                // The request is always sent as "AppRegistration". The registration type actually
                // used is set later from the reply.
                Message discoverMessage = new DiscoverMessage("AppRegistration", this.UserEmail.Text);

                enrollmentData.EmailAddress = this.UserEmail.Text;

                ShowProgressBar(true);

                var messageRequest = await discoverMessage.MakeMessageRequest();

                var messageResponse = await MessageHandler.Instance.SendMessageToServer(messageRequest, ServletConstants.DeviceRegistrationServlet);
            
                ShowProgressBar(false);

                // All three conditions must hold to count as success. Otherwise the server's
                // ErrorKey entry is shown.
                if (! messageResponse.IsObjectCreationError && messageResponse.Status.Equals("Acknowledged") && messageResponse.ResponseType.Equals("DiscoverResponse"))
                {
                    // A false result here only means the reply lacked IsMdmClientInstalled.
                    if (ProcessDiscoverResponse(messageResponse.ResponseData, enrollmentData))
                    {
                        // Navigating fires OnNavigatedFrom, which passes enrollmentData to the new
                        // page.
                        NavigationService.Navigate(new Uri("/AuthenticatePage.xaml", UriKind.RelativeOrAbsolute));
                    }
                    else
                    {
                        ErrorBox.Instance.ShowErrorMessageForKey("dc.mdm.server.incompatible_server");
                    }
                }
                else
                {
                    ErrorBox.Instance.ShowErrorMessageForKey(messageResponse.ResponseData["ErrorKey"].ToString());
                }
            }
        }

        private void SanitizeTextBoxData()
        {
            this.ReadServerName.Text = this.ReadServerName.Text.Trim();
            this.ReadServerPort.Text = this.ReadServerPort.Text.Trim();
            this.UserEmail.Text = this.UserEmail.Text.Trim();
        }

        private void ShowProgressBar(bool isVisible)
        {
            if (isVisible)
            {
                LoadingBar.IsEnabled = true;
                LoadingBar.Visibility = Visibility.Visible;
            }
            else
            {
                LoadingBar.IsEnabled = false;
                LoadingBar.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only IsMdmClientInstalled is required. Every other key is optional, and when one is
        /// missing its field keeps its prior value. For example, a reply holding just
        /// IsMdmClientInstalled = "false" sets RegistrationType to "MDMRegistration" and returns
        /// true.
        /// </summary>
        private bool ProcessDiscoverResponse(Dictionary<string, object> responseData, EnrollmentData enrollmentData)
        {
            if (responseData.ContainsKey("IsMdmClientInstalled"))
            {
                // Values arrive as objects, so each is turned into a string and parsed. bool.Parse
                // accepts "True" or "false" in any case.
                enrollmentData.IsMdmClientInstalled = bool.Parse(responseData["IsMdmClientInstalled"].ToString());

                if (enrollmentData.IsMdmClientInstalled)
                {
                    enrollmentData.RegistrationType = "AppRegistration";
                }
                else
                {
                    enrollmentData.RegistrationType = "MDMRegistration";
                }
            }
            else
            {
                return false;
            }
            
            if (responseData.ContainsKey("ManagedDeviceID"))
            {
                enrollmentData.ManagedDeviceId = responseData["ManagedDeviceID"].ToString();
            }

            if (responseData.ContainsKey("AuthMode"))
            {
                enrollmentData.AuthMode = responseData["AuthMode"].ToString();
            }

            if (responseData.ContainsKey("EnrollmentRequestID"))
            {
                enrollmentData.EnrollmentRequestId = responseData["EnrollmentRequestID"].ToString();
            }

            if (responseData.ContainsKey("UserName"))
            {
                enrollmentData.UserName = responseData["UserName"].ToString();
            }

            if (responseData.ContainsKey("DomainNameList"))
            {
                // The domain list arrives as JSON text of a string array and is deserialized into
                // a List<string>.
                enrollmentData.DomainNameList = JsonConvert.DeserializeObject<List<String>>(responseData["DomainNameList"].ToString());

            }

            if (responseData.ContainsKey("IsLanguagePackInstalled"))
            {
                enrollmentData.IsLanguagePackEnabled = bool.Parse(responseData["IsLanguagePackInstalled"].ToString());

                // A failed language update is logged and swallowed, so it does not stop discovery
                // from succeeding.
                try
                {
                    App.UpdateAppLanguage();
                }
                catch(Exception e)
                {
                    AppLogger.Instance.WriteLogData("Exception Caught : " + e.Message);
                }
            }

            if (responseData.ContainsKey("OwnedBy"))
            {
                enrollmentData.OwnedBy = responseData["OwnedBy"].ToString();
            }

            return true;
        }

        /// <summary>
        /// Checks server, port and email in that order and stops at the first failure, showing one
        /// error. A field that equals its AppResources default, ignoring case, is treated as empty.
        /// </summary>
        private async Task<bool> ValidateDiscoverData()
        {
            if (string.IsNullOrWhiteSpace(this.ReadServerName.Text) ||
                this.ReadServerName.Text.Equals(AppResources.ServerName, StringComparison.OrdinalIgnoreCase))
            {
                ErrorBox.Instance.ShowErrorMessageForKey("dc.mdm.enroll.invalid_server_name");
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.ReadServerPort.Text) ||
                this.ReadServerPort.Text.Equals(AppResources.ServerPort, StringComparison.OrdinalIgnoreCase))
            {
                ErrorBox.Instance.ShowErrorMessageForKey("dc.mdm.enroll.invalid_server_port");
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.UserEmail.Text) || !IsValidEmail(this.UserEmail.Text))
            {
                ErrorBox.Instance.ShowErrorMessageForKey("dc.mdm.actionlog.enrollment.invalid_email");
                return false;
            }

            ShowProgressBar(true);

            // Only after the local checks pass is the network probed, with the progress bar shown
            // meanwhile.
            bool isReachable = await HttpHandler.IsServerReachable(this.ReadServerName.Text, this.ReadServerPort.Text);

            if (isReachable)
            {
                string serverUrl = "https://" + this.ReadServerName.Text + ":" + this.ReadServerPort.Text;
                
                enrollmentData.ServerUrl = serverUrl;

                // The URL is kept both in the record and in local settings.
                DataStore.StoreValueInLocalSettings(LocalDataConstants.ServerUrl, serverUrl);

                ShowProgressBar(false);

                return true;
            }

            ShowProgressBar(false);

            ErrorBox.Instance.ShowErrorMessageForKey("dc.mdm.server.not_reachable");

            return false;
        }

        private bool IsValidEmail(string email)
        {
            bool isValid = Regex.IsMatch(email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z",
                    RegexOptions.IgnoreCase);

            return isValid;
        }
 
        private void ReadServerName_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter moves focus along the chain server, port, email, Continue button. It never
            // presses the button itself.
            if (e.Key == Key.Enter)
            {
                this.ReadServerPort.Focus();
            }
        }

        private void ReadServerPort_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.UserEmail.Focus();
            }
        }

        private void UserEmail_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.ContinueButton.Focus();
            }
        }
    }
}
