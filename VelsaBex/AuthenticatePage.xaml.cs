/*
 * Collects the credentials that the enrollment's authentication mode asks for (OTP, Active
 * Directory, or both), checks them locally and sends an authenticate message to the device
 * registration servlet. On arrival the page rebuilds the enrollment data from local settings and
 * lays out the form for the mode. On leaving, or on a back press, it calls StoreLoginData and
 * PopulateFrequentKeys on that data. An acknowledged response either leads to the enroll page or,
 * when it carries a UDID, sends a registration status update and then opens the apps list page.
 * Failures show an error through ErrorBox by message key.
 */
using Framework.AppDebug;
using Framework.Constants;
using Framework.Enrollment;
using Framework.Handlers;
using Framework.Messages;
using Microsoft.Phone.Controls;
using VelsaBex.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Framework.Utilities;
using Framework.Messages.Payload;
using System.Threading.Tasks;

namespace VelsaBex
{
    public partial class AuthenticatePage : PhoneApplicationPage
    {
        /// <summary>
        /// These eight margins are captured from the XAML layout in the constructor, before
        /// anything moves, so that SetUI can shift the Active Directory rows up into the positions
        /// of the rows above them.
        /// </summary>
        private Thickness otpLabelMargin;
        private Thickness adNameLabelMargin;
        private Thickness adPasswordLabelMargin;
        private Thickness domainNameLabelMargin;
        private Thickness otpMargin;
        private Thickness adNameMargin;
        private Thickness adPasswordMargin;
        private Thickness domainNameMargin;
        /// <summary>
        /// Holds the result of ProcessAuthenticateResponse; it is true when the response had no
        /// UDID, so the enroll page comes next.
        /// </summary>
        private bool showEnrollPage;
        /// <summary>
        /// Set in OnNavigatedTo and read by every handler, so it is null until the page has been
        /// navigated to.
        /// </summary>
        public EnrollmentData Enrollment { get; set; }

        public AuthenticatePage()
        {
            this.InitializeComponent();
            AppLogger.Instance.WriteLogData("Opening AuthenticatePage...");

            // The margins can only be read after InitializeComponent has created the controls, and
            // must be read before SetUI changes them, so they hold the layout's original
            // positions.
            otpLabelMargin = UserOTPLabel.Margin;
            adNameLabelMargin = UserADNameLabel.Margin;
            adPasswordLabelMargin = UserADPasswordLabel.Margin;
            domainNameLabelMargin = UserADDomainNameLabel.Margin;

            otpMargin = UserOTP.Margin;
            adNameMargin = UserADName.Margin;
            adPasswordMargin = UserADPassword.Margin;
            domainNameMargin = UserADDomainName.Margin;
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            Enrollment.StoreLoginData();
            Enrollment.PopulateFrequentKeys();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Enrollment is rebuilt from the stored JSON on every arrival, replacing any object
            // kept from an earlier visit to this page.
            string loginDataString = DataStore.GetValueFromLocalSettings(LocalDataConstants.LoginData);
            Enrollment = JsonConvert.DeserializeObject<EnrollmentData>(loginDataString);
            // The state is set before the form is laid out, marking that enrollment has reached
            // the authentication step.
            Enrollment.EnrollmentState = EnrollmentState.Authenticate;
            SetUI();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            base.OnBackKeyPress(e);
            // These are the same two calls as in OnNavigatedFrom, made here in the opposite order.
            Enrollment.PopulateFrequentKeys();
            Enrollment.StoreLoginData();
        }

        private void SetUI()
        {
            // Any AuthMode value other than these three leaves every field visible at its original
            // margin, and ValidateAuthenticationData then rejects every submission.
            switch (Enrollment.AuthMode)
            {
                case "OTP":
                    UserADNameLabel.Visibility = Visibility.Collapsed;
                    UserADName.Visibility = Visibility.Collapsed;
                    UserADPasswordLabel.Visibility = Visibility.Collapsed;
                    UserADPassword.Visibility = Visibility.Collapsed;
                    UserADDomainNameLabel.Visibility = Visibility.Collapsed;
                    UserADDomainName.Visibility = Visibility.Collapsed;
                    break;

                // Hiding the OTP row would leave a gap, so each AD row takes the margin of the row
                // above it: the name takes the OTP slot, the password takes the name slot, and the
                // domain takes the password slot.
                case "ActiveDirectory":
                    UserOTPLabel.Visibility = Visibility.Collapsed;
                    UserOTP.Visibility = Visibility.Collapsed;

                    UserADNameLabel.Margin = otpLabelMargin;
                    UserADName.Margin = otpMargin;
                    UserADPasswordLabel.Margin = adNameLabelMargin;
                    UserADPassword.Margin = adNameMargin;
                    UserADDomainNameLabel.Margin = adPasswordLabelMargin;
                    UserADDomainName.Margin = adPasswordMargin;
                    SetDomainName();
                    break;

                case "Combined":
                    SetDomainName();
                    break;
            }
        }

        private void SetDomainName()
        {
            // With exactly one allowed domain, the field is filled in and locked. With zero or
            // several, the user types the domain, and ValidateActiveDirectory checks it against
            // the list.
            if (Enrollment.DomainNameList.Count == 1)
            {
                UserADDomainName.Text = Enrollment.DomainNameList[0];
                UserADDomainName.IsEnabled = false;
            }
        }

        private async void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            // Trimming runs before validation, so input made only of spaces fails the whitespace
            // checks, and the values sent, the password included, carry no surrounding blanks.
            SanitizeTextBoxData();

            if (ValidateAuthenticationData())
            {
                Message message = null;

                // This switch has the same cases as ValidateAuthenticationData, which returns
                // false for any other mode, so message is set by the time it is used below.
                switch (Enrollment.AuthMode)
                {
                    case "OTP":
                        OtpAuthentication otpAuthentication = new OtpAuthentication(UserOTP.Text);
                        message = new AuthenticateMessage(Enrollment, otpAuthentication);
                        break;

                    case "ActiveDirectory":
                        ActiveDirectoryAuthentication adAuthentication = new ActiveDirectoryAuthentication(UserADDomainName.Text, UserADName.Text, UserADPassword.Password);

                        // Only the Active Directory mode copies the typed user name into the
                        // enrollment.
                        Enrollment.UserName = UserADName.Text;

                        message = new AuthenticateMessage(Enrollment, adAuthentication);
                        break;

                    case "Combined":
                        CombinedAuthentication combinedAuthentication = new CombinedAuthentication(UserOTP.Text, UserADDomainName.Text, UserADName.Text, UserADPassword.Password);
                        message = new AuthenticateMessage(Enrollment, combinedAuthentication);
                        break;
                }

                ShowProgressBar(true);

               //Sending authenticate message to server
               MessageRequest messageRequest = await message.MakeMessageRequest();
               MessageResponse messageResponse = await MessageHandler.Instance.SendMessageToServer(messageRequest,ServletConstants.DeviceRegistrationServlet);
               
               ShowProgressBar(false);
               // Success needs no object creation error, an Acknowledged status and an
               // AuthenticateResponse type. An Error status with the same type shows the server's
               // ErrorKey; any other response shows the generic "Error" key.
               if(messageResponse.IsObjectCreationError == false &&
                   messageResponse.Status.Equals("Acknowledged") && messageResponse.ResponseType.Equals("AuthenticateResponse"))
                {
                    showEnrollPage = await ProcessAuthenticateResponse(messageResponse.ResponseData);
                    if(showEnrollPage)
                    {
                        Enrollment.EnrollmentState = EnrollmentState.Enroll;
                        // After this navigation, the try block below removes two back stack
                        // entries.
                        NavigationService.Navigate(new System.Uri("/EnrollPage.xaml", UriKind.RelativeOrAbsolute));
                    }
                    else
                    {
                        //Send Registration Status update.
                        bool registrationComplete = await SendRegistrationStatusUpdate();
                        // On success, this path removes two entries here and two more in the try
                        // below. On failure, the method returns and the user stays on this page to
                        // try again.
                        if(registrationComplete)
                        {
                            NavigationService.Navigate(new System.Uri("/AppsListPage.xaml", UriKind.RelativeOrAbsolute));
                            NavigationService.RemoveBackEntry();
                            NavigationService.RemoveBackEntry();
                        }
                        else
                        {
                            return;
                        }
                    }
                    // An exception from removing back entries is logged and not rethrown, so the
                    // navigation already started goes ahead.
                    try
                    {
                        NavigationService.RemoveBackEntry();
                        NavigationService.RemoveBackEntry();
                    }
                    catch(Exception ex)
                    {
                        AppLogger.Instance.WriteLogData("Exception caught : " + ex.Message);
                    }
                    
                }
                else if(messageResponse.Status.Equals("Error") && messageResponse.ResponseType.Equals("AuthenticateResponse"))
               {
                   // The key from the server's response data selects which message ErrorBox shows.
                   ErrorBox.Instance.ShowErrorMessageForKey(messageResponse.ResponseData["ErrorKey"].ToString());
               } 
               else
               {
                   ErrorBox.Instance.ShowErrorMessageForKey("Error");
               }
            }
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            // This check avoids calling GoBack when the back stack is empty.
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        private void SanitizeTextBoxData()
        {
            UserOTP.Text = UserOTP.Text.Trim();
            UserADName.Text = UserADName.Text.Trim();
            UserADPassword.Password = UserADPassword.Password.Trim();
            UserADDomainName.Text = UserADDomainName.Text.Trim();
        }

        /* This method sends a message to server indicating that the user authentication was sucessfull and that the
        remaining part of the registration process can be completed. This method also sets the flag "IsLanguagePackEnabled"
        in the Enrollment Object */
		private async Task<bool> SendRegistrationStatusUpdate()
		{			
			//Sending RegistrationStatusUpdateMessage
			var message = new RegistrationStatusUpdateMessage(Enrollment);
			// The progress bar stays visible across building the request and the server round
			// trip.
			ShowProgressBar(true);
            MessageRequest messageRequest = await message.MakeMessageRequest();
            // The status is set after MakeMessageRequest returns, so it replaces whatever value
            // that call put there.
            messageRequest.Status = "Acknowledged";

            MessageResponse messageResponse = await MessageHandler.Instance.SendMessageToServer(messageRequest,ServletConstants.DeviceRegistrationServlet);
			ShowProgressBar(false);
			if (messageResponse.IsObjectCreationError == false &&
				messageResponse.Status.Equals("Acknowledged") && messageResponse.ResponseType.Equals("ResgistrationStatusUpdateResponse"))
			{
				Enrollment.EnrollmentState = EnrollmentState.Completed;
				
				// The flag defaults to true when the server omits the key. When the key is
				// present, its text is parsed, so "False" or "false" both give false.
				bool islanguageenabled = true;
				if(messageResponse.ResponseData.ContainsKey("IsLanguagePackEnabled"))
				{
					islanguageenabled = Boolean.Parse(messageResponse.ResponseData["IsLanguagePackEnabled"].ToString());
				}
				
				Enrollment.IsLanguagePackEnabled = islanguageenabled;
				// The flag is stored as the text of the bool, "True" or "False".
				DataStore.StoreValueInLocalSettings(LocalDataConstants.IsLanguagePackEnabled, islanguageenabled.ToString());
				//Changin App Culture according to user language

                try
                {
                    // A failure to change the app culture is only logged; the method still returns
                    // true and registration goes on.
                    App.UpdateAppLanguage();
                }
                catch(Exception ex)
                {
                    AppLogger.Instance.WriteLogData("Exception Caught : " + ex.Message);
                }
				return true;
			}
			else
			{
				// On failure, the server's ErrorKey is shown, and returning false keeps the user
				// on this page.
				ErrorBox.Instance.ShowErrorMessageForKey(messageResponse.ResponseData["ErrorKey"].ToString());
				return false;
			}
		}

        /// <summary>
        /// IsEnabled and Visibility are switched together, so the bar is either active and shown or
        /// inactive and collapsed.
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

        private async Task<bool> ProcessAuthenticateResponse(Dictionary<string, object> responseData)
        {
            // A UDID in the response stops processing at once: it is stored and false is returned,
            // so the other keys are not read and the caller sends a status update instead of
            // opening the enroll page.
            bool showEnrollmentPage = true;

            if (responseData.ContainsKey("UDID"))
            {
                Enrollment.Udid = responseData["UDID"].ToString();
                showEnrollmentPage = false;
                return showEnrollmentPage;
            }

            // Each remaining key is copied only when present, so a missing key leaves the value
            // Enrollment already had.
            if (responseData.ContainsKey("EnrollmentRequestID"))
            {
                Enrollment.EnrollmentRequestId = responseData["EnrollmentRequestID"].ToString();
            }

            if (responseData.ContainsKey("CustomerID"))
            {
                Enrollment.CustomerId = responseData["CustomerID"].ToString();
            }

            if (responseData.ContainsKey("MDMClientToken"))
            {
                Enrollment.MdmClientToken = responseData["MDMClientToken"].ToString();
            }

            if (responseData.ContainsKey("ServerPath"))
            {
                Enrollment.EnrollmentAddress = responseData["ServerPath"].ToString();
            }

            return showEnrollmentPage;
        }

        /// <summary>
        /// Combined mode needs both checks. Because &amp;&amp; stops at the first false,
        /// ValidateOTP runs first and at most one error box appears; when both fail, only the OTP
        /// error is shown.
        /// </summary>
        private bool ValidateAuthenticationData()
        {
            switch (Enrollment.AuthMode)
            {
                case "OTP":
                    return ValidateOTP();

                case "ActiveDirectory":
                    return ValidateActiveDirectory();

                case "Combined":
                    return ValidateOTP() && ValidateActiveDirectory();

                default:
                    return false;
            }
        }

        /// <summary>
        /// The domain must also match an entry in DomainNameList, ignoring case; for example,
        /// "CORP" matches "corp". An empty list rejects every domain.
        /// </summary>
        private bool ValidateActiveDirectory()
        {
            if (string.IsNullOrWhiteSpace(UserADName.Text) ||
                string.IsNullOrWhiteSpace(UserADPassword.Password) ||
                string.IsNullOrWhiteSpace(UserADDomainName.Text) ||
                !IsDomainValid(UserADDomainName.Text))
            {
                ErrorBox.Instance.ShowErrorMessageForKey("dc.mdm.enroll.ad_val_failed");
                return false;
            }

            return true;
        }

        private bool ValidateOTP()
        {
            if (string.IsNullOrWhiteSpace(UserOTP.Text))
            {
                ErrorBox.Instance.ShowErrorMessageForKey("dc.mdm.enroll.otp_val_failed");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The list is scanned in order and the scan stops at the first match, compared ordinally
        /// without regard to case.
        /// </summary>
        private bool IsDomainValid(string domainName)
        {
            foreach (var entry in Enrollment.DomainNameList)
            {
                if (entry.Equals(domainName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Enter moves focus to the next visible field. In ActiveDirectory mode the OTP box is
        /// hidden, so that mode has no case here.
        /// </summary>
        private void UserOTP_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                switch (Enrollment.AuthMode)
                {
                    case "OTP":
                        ContinueButton.Focus();
                        break;

                    case "Combined":
                        UserADName.Focus();
                        break;
                }
            }
        }

        private void UserADName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                UserADPassword.Focus();
            }
        }

        private void UserADPassword_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // When SetDomainName has locked the domain box, Enter skips it and goes straight
                // to the Continue button.
                if (UserADDomainName.IsEnabled)
                {
                    UserADDomainName.Focus();
                }
                else
                {
                    ContinueButton.Focus();
                }
            }
        }

        private void UserADDomainName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ContinueButton.Focus();
            }
        }
    }
}
