/*
 * Drives the workplace enrollment step of app registration. On navigation the page loads the saved
 * enrollment record from local settings as JSON, marks it device-authorized, and shows its
 * enrollment address and client token for the user to copy. Copying either value enables the
 * button that opens the workplace settings, and copying both enables the complete button, whose
 * enabled state is saved so a new page instance can restore it. Completing sends a
 * registration-complete message, keeps the returned UDID, then sends a status update and moves on
 * to the apps list. The enrollment record is written back to local settings whenever the user
 * leaves the page.
 */
using Framework.AppDebug;
using Framework.Constants;
using Framework.Enrollment;
using Framework.Handlers;
using Framework.Messages;
using Framework.Messages.Payload;
using Framework.Utilities;
using VelsaBex.Utilities;
using Microsoft.Phone.Controls;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Navigation;
using System.Collections.Generic;
using Windows.System;

namespace VelsaBex
{
    public partial class EnrollPage : PhoneApplicationPage
    {
        /// <summary>
        /// Null until OnNavigatedTo deserializes it, so the leave handlers and the click handlers
        /// depend on navigation to this page having happened first.
        /// </summary>
        public EnrollmentData Enrollment { get; set; }
        /// <summary>
        /// Set by the copy handlers and read only by RefreshButtonStates. Both flags last only as
        /// long as this page instance, unlike the saved complete-button state.
        /// </summary>
        bool isCopyServerClicked;
        bool isCopyOtpClicked;

        public EnrollPage()
        {
            InitializeComponent();
            AppLogger.Instance.WriteLogData("Opening EnrollPage...");

            // Runs before OnNavigatedTo, so the button states come from saved settings rather than
            // from the enrollment record.
            SetButtonStates();
        }

        private void SetButtonStates()
        {
            // The saved flag is written by CompleteEnrollmentButton_IsEnabledChanged. When it
            // reads true, the user already reached the final step, so only the complete button is
            // shown and enabled.
            if (DataStore.ContainsKey(LocalDataConstants.CompleteEnrollmentButtonEnabledState) &&
                bool.Parse(DataStore.GetValueFromLocalSettings(LocalDataConstants.CompleteEnrollmentButtonEnabledState)))
            {
                OpenWorkplaceButton.Visibility = Visibility.Collapsed;
                CompleteEnrollmentButton.Visibility = Visibility.Visible;
                OpenWorkplaceButton.IsEnabled = false;
                CompleteEnrollmentButton.IsEnabled = true;
            }
            else
            {
                OpenWorkplaceButton.Visibility = Visibility.Visible;
                CompleteEnrollmentButton.Visibility = Visibility.Collapsed;
                // On a fresh start the workplace button is shown but stays disabled until a copy
                // button is clicked.
                OpenWorkplaceButton.IsEnabled = false;
                CompleteEnrollmentButton.IsEnabled = false;
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // Saving on both navigation away and back-key keeps the stored record current,
            // including any UDID set during completion.
            Enrollment.StoreLoginData();
            Enrollment.PopulateFrequentKeys();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            base.OnBackKeyPress(e);
            Enrollment.PopulateFrequentKeys();
            Enrollment.StoreLoginData();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            string loginData = DataStore.GetValueFromLocalSettings(LocalDataConstants.LoginData);
            // Rebuilt from local settings each time the page is shown, so changes made here last
            // only through StoreLoginData in the leave handlers.
            Enrollment = JsonConvert.DeserializeObject<EnrollmentData>(loginData);
            Enrollment.EnrollmentState = EnrollmentState.DeviceAuthorized;
            Enrollment.RegistrationType = "AppRegistration";

            ServerAddress.Text = Enrollment.EnrollmentAddress;
            ServerOTP.Text = Enrollment.MdmClientToken;
        }

        private async void OpenWorkplaceButton_Click(object sender, RoutedEventArgs e)
        {
            var osVersion = Environment.OSVersion.Version;
            var versionThreshold = new Version(CommonConstants.RedstoneReleaseVersion);
            var workplaceUri = CommonConstants.WorkplaceAccessUri;
            // CompareTo returns zero for an equal version, so a device exactly at the threshold
            // also gets the alternate URI.
            if (osVersion.CompareTo(versionThreshold) >= 0)
            {
                workplaceUri = CommonConstants.WorkplaceAccessUriForRedstoneAndAbove;
            }
            await Launcher.LaunchUriAsync(new Uri(workplaceUri, UriKind.Absolute));

            // Runs after the launch returns. It hides the launch button and reveals the complete
            // button, whose enabled state is left to the copy handlers.
            OpenWorkplaceButton.IsEnabled = false;
            OpenWorkplaceButton.Visibility = Visibility.Collapsed;
            CompleteEnrollmentButton.Visibility = Visibility.Visible;
        }

        private void CopyServerButton_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(ServerAddress.Text);
            isCopyServerClicked = true;
            // Either copy alone is enough to allow opening the workplace settings.
            OpenWorkplaceButton.IsEnabled = true;
            RefreshButtonStates();
        }

        private void CopyOTPButton_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(ServerOTP.Text);
            isCopyOtpClicked = true;
            OpenWorkplaceButton.IsEnabled = true;
            RefreshButtonStates();
        }

        private void RefreshButtonStates()
        {
            // Both copies are required. The button is never disabled again here, and changing
            // IsEnabled fires the handler that saves it.
            if (isCopyOtpClicked && isCopyServerClicked)
            {
                CompleteEnrollmentButton.IsEnabled = true;
            }
        }

        private async void CompleteEnrollmentButton_Click(object sender, RoutedEventArgs e)
        {
            Message registrationCompleteMessage = new AppRegistrationCompleteMessage(Enrollment);
            ShowProgressBar(true);
            MessageRequest messageRequest = await registrationCompleteMessage.MakeMessageRequest();
            MessageResponse messageResponse = await MessageHandler.Instance.
                SendMessageToServer(messageRequest, ServletConstants.DeviceRegistrationServlet);
            ShowProgressBar(false);
            try
            {
                // Only an acknowledged MdmClientDetailsResponse counts as success. Anything else
                // shows the localized error named by the response's ErrorKey entry.
                if (!messageResponse.IsObjectCreationError &&
                    messageResponse.Status.Equals("Acknowledged") &&
                    messageResponse.ResponseType.Equals("MdmClientDetailsResponse"))
                {
                    bool isAppRegProcessed = ProcessAppRegistrationCompleteMessage(messageResponse.ResponseData);
                    if (isAppRegProcessed)
                    {
                        await SendRegistrationStatusUpdate();
                    }
                    else
                    {
                        // Caught just below, so a missing UDID is logged and then ends in the
                        // generic error box.
                        throw new Exception("UDID Not received.");
                    }
                }
                else
                {
                    ErrorBox.Instance.ShowErrorMessageForKey(messageResponse.ResponseData["ErrorKey"].ToString(), MessageBoxButton.OK);
                }
            }
            catch (Exception ex)
            {
                AppLogger.Instance.WriteLogData("Exception caught : " + ex.Message);
                ErrorBox.Instance.ShowErrorMessageForKey("Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Saving the state here lets SetButtonStates restore the final step when the page is
        /// created again.
        /// </summary>
        private void CompleteEnrollmentButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DataStore.StoreValueInLocalSettings(LocalDataConstants.CompleteEnrollmentButtonEnabledState,
                CompleteEnrollmentButton.IsEnabled.ToString());
        }

        private async System.Threading.Tasks.Task SendRegistrationStatusUpdate()
        {
            try
            {
                Message registrationStatusMessage = new RegistrationStatusUpdateMessage(Enrollment);
                ShowProgressBar(true);

                MessageRequest messageRequest = await registrationStatusMessage.MakeMessageRequest();
                messageRequest.Status = "Acknowledged";
                MessageResponse messageResponse = await MessageHandler.Instance.SendMessageToServer(messageRequest, ServletConstants.DeviceRegistrationServlet);
                ShowProgressBar(false);

                // Success needs an acknowledged status update response. It moves the app on to the
                // apps list and advances the enrollment state.
                if (!messageResponse.IsObjectCreationError &&
                    messageResponse.Status.Equals("Acknowledged")
                    && messageResponse.ResponseType.Equals("ResgistrationStatusUpdateResponse"))
                {
                    NavigationService.Navigate(new Uri("/AppsListPage.xaml", UriKind.Relative));
                    NavigationService.RemoveBackEntry();
                    Enrollment.EnrollmentState = EnrollmentState.SendingComplianceList;

                    // Defaults to true when the server leaves out the key. When the key is
                    // present, its string form is parsed, and bool.Parse ignores case.
                    bool isLanguagePackEnabled = true;
                    if(messageResponse.ResponseData.ContainsKey("IsLanguagePackEnabled"))
                    {
                        isLanguagePackEnabled = bool.Parse(messageResponse.ResponseData["IsLanguagePackEnabled"].ToString());
                    }
                    Enrollment.IsLanguagePackEnabled = isLanguagePackEnabled;
                    // Kept both on the record and as its own local setting before the app language
                    // is refreshed.
                    DataStore.StoreValueInLocalSettings(LocalDataConstants.IsLanguagePackEnabled, isLanguagePackEnabled.ToString());
                    // Updating language after Workplace is enrolled.
                    try
                    {
                        // A failure here is only logged, so the enrollment still counts as
                        // complete.
                        App.UpdateAppLanguage();
                    }
                    catch (Exception ex)
                    {
                        AppLogger.Instance.WriteLogData ("Exception Caught : "+ ex.Message);
                    }
                }
                else
                {
                    ErrorBox.Instance.ShowErrorMessageForKey(messageResponse.ResponseData["ErrorKey"].ToString(), MessageBoxButton.OK);
                }
            }
            catch (Exception ex)
            {
                AppLogger.Instance.WriteLogData("Exception Caught : " + ex.Message);
                // Hides the bar in case the exception came before the normal
                // ShowProgressBar(false) call.
                ShowProgressBar(false);
                ErrorBox.Instance.ShowErrorMessageForKey("Error", MessageBoxButton.OK);
            }
        }

        private bool ProcessAppRegistrationCompleteMessage(Dictionary<string,object> responseData)
        {
            // Returns false and leaves the record unchanged when there is no UDID. Otherwise it
            // stores the UDID and refreshes the frequently used keys from the record.
            if(responseData.ContainsKey("UDID"))
            {
                Enrollment.Udid = responseData["UDID"].ToString();
                Enrollment.PopulateFrequentKeys();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows and enables the loading bar, or hides and disables it.
        /// </summary>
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
    }
}
