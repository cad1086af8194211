namespace Framework.Constants
{
    /// <summary>
    /// Keys of the data of a command response
    /// </summary>
    public sealed class ResponseDataKeys
    {
        private ResponseDataKeys()
        {
        }

        public const string ErrorCode = CommonConstants.ErrorCode;
        public const string ErrorMessage = CommonConstants.ErrorMessage;
    }
}
