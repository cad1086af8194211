namespace Framework.Enrollment
{
    /// <summary>
    /// Credentials of the OTP authentication mode
    /// </summary>
    public class OtpAuthentication
    {
        public string AuthMode { get; private set; }
        public string OtpPassword { get; private set; }

        public OtpAuthentication(string otp)
        {
            AuthMode = "OTP";
            OtpPassword = otp;
        }
    }
}
