/*
 * Defines five enrollment stages numbered 0 to 4, with extra names aliasing those same values so
 * that different naming schemes compare equal.
 */
namespace Framework.Enrollment
{
    public enum EnrollmentState
    {
        NOT_STARTED = 0,
        DISCOVER,
        AUTHENTICATE,
        ENROLL,
        COMPLETE,
        BLANK = NOT_STARTED,
        Unenrolled = NOT_STARTED,
        URL_OBTAINED = DISCOVER,
        /// <summary>
        /// Shares value 1 with DISCOVER, not AUTHENTICATE.
        /// </summary>
        Authenticate = DISCOVER,
        IDENTITY_AUTHENTICATION_COMPLETE = AUTHENTICATE,
        DEVICE_ENROLLMENT_COMPLETE = ENROLL,
        Enroll = ENROLL,
        DeviceAuthorized = ENROLL,
        CERTIFICATE_OBTAINED = COMPLETE,
        Completed = COMPLETE,
        SendingComplianceList = COMPLETE,
        EnrollmentCompleted = COMPLETE
    }
}
