namespace Framework.Constants
{
    public sealed class DeviceRegistrationConstants
    {
        #region Constructor

        private DeviceRegistrationConstants()
        {
        }

        #endregion

        #region NodeNames & Key Names

        public const string Udid = "UDID";
        public const string RegistrationType = "RegistrationType";
        public const string OTPPasscode = "OTPPassword";
        public const string AdPassword = "ADPassword";
        public const string AppRegistration = "AppRegistration";
        public const string AppRegistrationCompletionResponse = "AppRegistrationCompletionResponse";
        public const string MdmRegistration = "MDMRegistration";
        public const string Authenticate = "Authenticate";
        public const string AuthenticateResponse = "AuthenticateResponse";
        public const string RegistrationStatusUpdate = "RegistrationStatusUpdate";
        public const string RegistrationStatusUpdateResponse = "ResgistrationStatusUpdateResponse";
        public const string Discover = "Discover";
        public const string DiscoverResponse = "DiscoverResponse";
        public const string EmailAddress = "EmailAddress";
        public const string EnrollmentRequestId = "EnrollmentRequestID";
        public const string CustomerId = "CustomerID";
        public const string MdmClientToken = "MDMClientToken";
        public const string ServerPath = "ServerPath";
        public const string AuthMode = "AuthMode";
        public const string OTP = "OTP";
        public const string ActiveDirectory = "ActiveDirectory";
        public const string Combined = "Combined";
        public const string DomainNameList = "DomainNameList";
        public const string IsMdmClientInstalled = "IsMdmClientInstalled";
        public const string UserName = "UserName";
        public const string DomainName = "DomainName";
        public const string IsLanguagePackInstalled = "IsLanguagePackInstalled";
        public const string OwnedBy = "OwnedBy";
        public const string ManagedDeviceId = "ManagedDeviceID";
        public const string WindowsPhoneApp = "WindowsPhoneApp";
        public const string ClientType = "ClientType";
        public const string EnrollmentState = "EnrollmentState";
        public const string MdmClientDetails = "MdmClientDetails";
        public const string MdmClientDetailsResponse = "MdmClientDetailsResponse";
        #endregion
    }
}
