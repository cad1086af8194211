namespace Framework.Constants
{
    /// <summary>
    /// Static class defining some common error strings
    /// </summary>
    public sealed class ErrorConstants
    {
        #region Constructor

        private ErrorConstants()
        {
        }

        #endregion

        #region DEVICE REGISTRATION Servlet Error Constants

        public const string ServerDoesNotExist = "SERVER_DOES_NOT_EXIST";
        /// <summary>
        /// Android companyhub	dc.mdm.server.incompatible_server
        /// </summary>
        public const string AppNotCompatibleWithServer = "dc.mdm.server.incompatible_server";

        /// <summary>
        /// Server Not Reachable. Implemented Locally in the application.
        /// Android companyhub	dc.mdm.server.not_reachable
        /// </summary>
        public const string ServerNotReachable = "dc.mdm.server.not_reachable";
        public const string ResponseNull = "dc.mdm.server.response_null";
        /// <summary>
        /// Unknown Error
        /// </summary>
        public const string UnknownError = "dc.mdm.unknown";
        /// <summary>
        /// AD Validation Failed
        /// </summary>
        public const string AdValidationFailed = "dc.mdm.enroll.ad_val_failed";
        /// <summary>
        /// OTP Validation Failed
        /// </summary>
        public const string OtpValidationFailed = "dc.mdm.enroll.otp_val_failed";
        /// <summary>
        /// OTP Expired
        /// </summary>            
        public const string OtpExpired = "dc.mdm.enroll.otp_expired";
        public const string InvalidServerName = "dc.mdm.enroll.invalid_server_name";
        public const string InvalidServerPort = "dc.mdm.enroll.invalid_server_port";
        /// <summary>
        /// When an invalid email id is entered in enrollment screen
        /// </summary>
        public const string InvalidUserEmail = "dc.mdm.actionlog.enrollment.invalid_email";
        public const string SelfEnrollmentIsDisabled = "dc.mdm.enroll.self_enrollment_disable";
        /// <summary>
        /// *** This is applicable ONLY for user based enrollment ***
        /// When an email id of a user, who is not present in the MDM server is entered, the server
        /// returns this error. 
        /// </summary>
        public const string UserNotPresent = "dc.mdm.enroll.discovery_failed";
        #endregion

        #region COMMAND SERVLET Error Constants

        /// <summary>
        /// Android companyhub	dc.mdm.command.location_disabled
        /// </summary>
        public const string LocationServicesDisabledInPhone = "dc.mdm.command.location_disabled";

        #endregion

        public const string MdmEnrollmentIncomplete = "dc.db.mdm.not_yet_enrolled_successfully";
    }

    public sealed class ErrorCodes
    {
        private ErrorCodes()
        {
        }

        /// <summary>
        /// Server not reachable. Implemented Locally in the application.
        /// Android companyhub	dc.mdm.server.not_reachable
        /// </summary>
        public const int ServerNotReachable = 10000;
        /// <summary>
        /// AD Validation Failed
        /// </summary>
        public const int AdValidationFailed = 12003;
        /// <summary>
        /// OTP Validation Failed
        /// </summary>
        public const int OtpValidationFailed = 12004;
        /// Invalid server details, in Server Setup.
        public const int InvalidServerName = 13000;
        public const int InvalidServerPort = 13001;
        public const int InvalidUserEmail = 130002;
        /// <summary>
        /// Android companyhub	dc.mdm.command.location_disabled
        /// </summary>
        public const int LocationServicesDisabledInPhone = 12136;

    }

}
