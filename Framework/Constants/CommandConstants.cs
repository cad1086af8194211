namespace Framework.Constants
{
    /// <summary>
    /// Keys of a server command
    /// </summary>
    public sealed class CommandConstants
    {
        private CommandConstants()
        {
        }

        public const string CommandUUID = "CommandUUID";
        public const string CommandVersion = "CommandVersion";
        public const string Command = "Command";
    }
}
