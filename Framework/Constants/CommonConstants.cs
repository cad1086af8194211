/*
 * Holds string constants shared across the framework: JSON message keys and values, local-setting
 * names, agent and platform identifiers, a Windows build string and two settings URIs. The private
 * constructor keeps the class from being instantiated. Because these are const fields, their
 * values are compiled into each caller, so changing one takes effect only after the callers are
 * rebuilt.
 */
namespace Framework.Constants
{
	public sealed class CommonConstants
	{
		private CommonConstants ()
		{
		}
		/// <summary>
		/// Idle.ToString uses Udid, Status and AgentType as JSON keys and IdleStatus and
		/// WindowsPhoneNativeApp as values, so editing them changes the message format.
		/// </summary>
		public const string Udid = "UDID";
		public const string Status = "Status";
		public const string IdleStatus = "Idle";
		public const string Acknowledged = "Acknowledged";
		public const string Error = "Error";
		public const string ErrorCode = "ErrorCode";
		/// <summary>
		/// ErrorMessage and ErrorMsg are separate keys with different text; a reader has to use
		/// whichever one the message actually carries.
		/// </summary>
		public const string ErrorMessage = "ErrorMessage";
		public const string ErrorMsg = "ErrorMsg";
		public const string ErrorKey = "ErrorKey";
		public const string DownloadUrl = "DownloadURL";
		public const string AgentType = "AgentType";
		public const string AgentVersion = "AgentVersion";
		public const string AgentVersionCode = "AgentVersionCode";
		public const string MandatoryAgentVersionCode = "MandatoryAgentVersionCode";
		public const string AgentUpgrade = "AgentUpgrade";
		public const string WindowsPhoneNativeApp = "WindowsPhoneNativeApp";
		public const string DevicePlatform = "DevicePlatform";
		public const string WindowsPhone = "WindowsPhone";
		public const string RequestType = "RequestType";
		public const string RequestData = "RequestData";
		public const string ResponseType = "ResponseType";
		public const string ResponseData = "ResponseData";
		public const string RegistrationType = "RegistrationType";
		public const string AppRegistration = "AppRegistration";
		public const string MsgRequestType = "MsgRequestType";
		public const string MsgResponseType = "MsgResponseType";
		public const string MsgVersion = "MsgVersion";
		public const string MsgRequest = "MsgRequest";
		public const string MsgResponse = "MsgResponse";
		public const string Message = "Message";
		public const string MessageType = "MessageType";
		public const string MessageVersion = "MessageVersion";
		public const string InstallApplication = "InstallApplication";
		public const string InstallApplicationResponse = "InstallApplicationResponse";
		public const string UpdateApplication = "UpdateApplication";
		public const string UpdateApplicationResponse = "UpdateApplicationResponse";
		public const string IsLanguagePackEnabled = "IsLanguagePackEnabled";
		/// <summary>
		/// Held as text in major.minor.build form rather than as a parsed version.
		/// </summary>
		public const string RedstoneReleaseVersion = "10.0.14393";
		/// <summary>
		/// Launch URIs for the settings workplace page and, with mode=mdm, the device enrollment
		/// page.
		/// </summary>
		public const string WorkplaceAccessUri = "ms-settings-workplace://";
		public const string WorkplaceAccessUriForRedstoneAndAbove = "ms-device-enrollment:?mode=mdm";
	}
}
