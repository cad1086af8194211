namespace Framework.Enrollment
{
    /// <summary>
    /// Credentials of the ActiveDirectory authentication mode
    /// </summary>
    public class ActiveDirectoryAuthentication
    {
        public string AuthMode { get; private set; }
        public string AdDomainName { get; private set; }
        public string AdUserName { get; private set; }
        public string AdPassword { get; private set; }

        public ActiveDirectoryAuthentication(string domainName, string userName, string password)
        {
            AuthMode = "ActiveDirectory";
            AdDomainName = domainName;
            AdUserName = userName;
            AdPassword = password;
        }
    }
}
