namespace Framework.Constants
{
    /// <summary>
    /// Keys of a command's request and response
    /// </summary>
    public sealed class RequestResponseConstants
    {
        private RequestResponseConstants()
        {
        }

        public const string RequestType = CommonConstants.RequestType;
        public const string RequestData = CommonConstants.RequestData;
        public const string Status = CommonConstants.Status;
    }
}
