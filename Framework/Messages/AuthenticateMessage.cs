using Framework.Enrollment;
using Framework.Messages.Payload;
using System;
using System.Threading.Tasks;

namespace Framework.Messages
{
    /// <summary>
    /// A message object that is sent to the server when an authentication takes place after device enrollment or app registration.
    /// </summary>
    public class AuthenticateMessage : Message
    {
        #region Properties

        private string ClientType { get; set; }
        private string EmailAddress { get; set; }
        private string RegistrationType { get; set; }
        private string ManagedDeviceId { get; set; }
        private string AuthMode { get; set; }
        private string UserName { get; set; }
        private string DomainName { get; set; }
        private string AdPassword { get; set; }
        private string OtpPassword { get; set; }
        private bool IsSelfEnrollment { get; set; }
        public string EnrollmentRequestId { private get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Method to construct a MessageRequest object in form of list of name-value pairs so request can be sent to the server.
        /// </summary>
        /// <returns></returns>
        public override async Task<MessageRequest> MakeMessageRequest()
        {
            MessageRequest result = new MessageRequest();

            result.MessageVersion = "2.0";
            result.MessageRequestType = "Authenticate";

            result.AddMessageRequestItem("RegistrationType", RegistrationType);

            // A null RegistrationType throws here. Matching ignores case, and any value other than
            // "MDMRegistration" falls into the app registration branch.
            if (RegistrationType.Equals("MDMRegistration", StringComparison.OrdinalIgnoreCase))
            {
                result.AddMessageRequestItem("ClientType", ClientType);
                if (IsSelfEnrollment == false && EnrollmentRequestId != null)
                {
                    result.AddMessageRequestItem("EnrollmentRequestID", EnrollmentRequestId);
                }

                result.AddMessageRequestItem("EmailAddress", EmailAddress);
                result.AddMessageRequestItem("AuthMode", AuthMode);

                // A null AuthMode throws here. Any mode other than OTP or ActiveDirectory sends
                // all four credentials.
                if (AuthMode.Equals("OTP", StringComparison.OrdinalIgnoreCase))
                {
                    result.AddMessageRequestItem("OTPPassword", OtpPassword);
                }
                else if (AuthMode.Equals("ActiveDirectory", StringComparison.OrdinalIgnoreCase))
                {
                    // we provide Username, Domain, Password
                    result.AddMessageRequestItem("UserName", UserName);
                    result.AddMessageRequestItem("DomainName", DomainName);
                    result.AddMessageRequestItem("ADPassword", AdPassword);
                }
                else
                {
                    // we provide both
                    result.AddMessageRequestItem("OTPPassword", OtpPassword);
                    result.AddMessageRequestItem("UserName", UserName);
                    result.AddMessageRequestItem("DomainName", DomainName);
                    result.AddMessageRequestItem("ADPassword", AdPassword);
                }
            }
            else // AppRegistration
            {
                // ManagedDeviceId is set only when RegistrationType is "AppRegistration". Any
                // other non-MDM value reaches this branch with it null.
                result.AddMessageRequestItem("ManagedDeviceID", ManagedDeviceId);
                // OTPPassword is sent whatever the AuthMode. A message built with ActiveDirectory
                // data has it null here.
                result.AddMessageRequestItem("OTPPassword", OtpPassword);
            }

            return result;
        }

        #endregion

        #region Constructors
        
        /// <summary>
        /// Constructs the AuthenticateMessage with OTP as selected authentication mode.
        /// </summary>
        /// <param name="enrollmentData">Enrollment data object that contains the values necessary to construct the AppRegistration message</param>
        /// <param name="authData">OTP authentication object that contains the values necessary to construct the Authentication message</param>
        public AuthenticateMessage(EnrollmentData enrollmentData, OtpAuthentication authData) : base()
        {
            // ClientType is the same in every constructor and is sent only on the MDM branch.
            ClientType = "WindowsPhoneApp";
            IsSelfEnrollment = true;
            EmailAddress = enrollmentData.EmailAddress;
            RegistrationType = enrollmentData.RegistrationType;
            // ManagedDeviceId is copied only for app registration, and the MDM branch never sends
            // it.
            if (enrollmentData.RegistrationType.Equals("AppRegistration", StringComparison.OrdinalIgnoreCase))
            {
                ManagedDeviceId = enrollmentData.ManagedDeviceId;
            }
            // The directory fields are left null here. They are sent only if AuthMode is not
            // "OTP".
            AuthMode = authData.AuthMode; // authData is OTP
            OtpPassword = authData.OtpPassword;
        }

        /// <summary>
        /// Constructs the AuthenticateMessage with ActiveDirectory as selected authentication mode.
        /// </summary>
        /// <param name="enrollmentData">Enrollment data object that contains the values necessary to construct the AppRegistration message</param>
        /// <param name="authData">Active Directory authentication object that contains the values necessary to construct the Authentication message</param>
        public AuthenticateMessage(EnrollmentData enrollmentData, ActiveDirectoryAuthentication authData) : base()
        {
            ClientType = "WindowsPhoneApp";
            IsSelfEnrollment = true;
            EmailAddress = enrollmentData.EmailAddress;
            RegistrationType = enrollmentData.RegistrationType;
            if (enrollmentData.RegistrationType.Equals("AppRegistration", StringComparison.OrdinalIgnoreCase))
            {
                ManagedDeviceId = enrollmentData.ManagedDeviceId;
            }
            // OtpPassword is left null here. It is still sent on the MDM branch unless AuthMode is
            // "ActiveDirectory", and always on app registration.
            AuthMode = authData.AuthMode; // authData is ActiveDirectory
            DomainName = authData.AdDomainName;
            AdPassword = authData.AdPassword;
            UserName = authData.AdUserName;
        }

        /// <summary>
        /// Constructs the AuthenticateMessage with Both as selected authentication mode.
        /// </summary>
        /// <param name="enrollmentData">Enrollment data object that contains the values necessary to construct the AppRegistration message</param>
        /// <param name="authData">Combined authentication object that contains the values necessary to construct the Authentication message</param>
        public AuthenticateMessage(EnrollmentData enrollmentData, CombinedAuthentication authData) : base()
        {
            ClientType = "WindowsPhoneApp";
            IsSelfEnrollment = true;
            EmailAddress = enrollmentData.EmailAddress;
            RegistrationType = enrollmentData.RegistrationType;
            if (enrollmentData.RegistrationType.Equals("AppRegistration", StringComparison.OrdinalIgnoreCase))
            {
                ManagedDeviceId = enrollmentData.ManagedDeviceId;
            }
            // Only this constructor fills every credential. That matches the MDM branch, which
            // sends all four for modes other than OTP and ActiveDirectory.
            AuthMode = authData.AuthMode; // authData is combined
            DomainName = authData.AdDomainName;
            AdPassword = authData.AdPassword;
            UserName = authData.AdUserName;
            OtpPassword = authData.OtpPassword;
        }

        #endregion
    }
}
