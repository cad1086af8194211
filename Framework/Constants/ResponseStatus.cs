namespace Framework.Constants
{
    /// <summary>
    /// Status values of a command response
    /// </summary>
    public sealed class ResponseStatus
    {
        private ResponseStatus()
        {
        }

        public const string Acknowledged = CommonConstants.Acknowledged;
        public const string Error = CommonConstants.Error;
    }
}
