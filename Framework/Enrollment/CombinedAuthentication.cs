namespace Framework.Enrollment
{
    /// <summary>
    /// Credentials of the Combined authentication mode: an OTP and the ActiveDirectory credentials
    /// </summary>
    public class CombinedAuthentication
    {
        public string AuthMode { get; private set; }
        public string OtpPassword { get; private set; }
        public string AdDomainName { get; private set; }
        public string AdUserName { get; private set; }
        public string AdPassword { get; private set; }

        public CombinedAuthentication(string otp, string domainName, string userName, string password)
        {
            AuthMode = "Combined";
            OtpPassword = otp;
            AdDomainName = domainName;
            AdUserName = userName;
            AdPassword = password;
        }
    }
}
