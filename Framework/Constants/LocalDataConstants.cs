using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Constants
{
    /// <summary>
    /// A Utility class to hold the various keys to the Local Data Store
    /// </summary>
    public class LocalDataConstants
    {
        private LocalDataConstants()
        {
        }

        /// <summary>
        /// Server URL
        /// </summary>
        public const string ServerUrl = "ServerURL";

        /// <summary>
        /// Unique Device Identifier
        /// </summary>
        public const string Udid = "UDID";

        /// <summary>
        /// Stored only when ADAuthentication is enabled
        /// </summary>
        public const string LoginData = "LoginData";

        /// <summary>
        /// IsLanguagePackEnabled setting
        /// </summary>
        public const string IsLanguagePackEnabled = "IsLanguagePackEnabled";

        /// <summary>
        /// Stores the latest server update version updated by Custom Command
        /// </summary>
        public const string AgentVersion = "AgentVersion";

        /// <summary>
        /// Stores the latest server update version code updated by Custom Command
        /// </summary>
        public const string AgentVersionCode = "AgentVersionCode";

        /// <summary>
        /// Stores the mandatory agent version code updated by Custom Command
        /// </summary>
        public const string MandatoryAgentVersionCode = "MandatoryAgentVersionCode";

        /// <summary>
        /// Server URL from where the new Agent update can be downloaded by clients.
        /// </summary>
        public const string DownloadUrl = "DownloadURL";

        /// <summary>
        /// Flag to indicate whether a new agent is available for upgrade or not.
        /// </summary>
        public const string IsAgentUpgrade = "IsAgentUpgrade";

        /// <summary>
        /// Bool to Indicate user clicked on update button
        /// </summary>
        public const string IsUserPressedUpdate = "IsUserPressedUpdate";

        /// <summary>
        /// Stores the Available Agent Version code saved for comparison in upcoming install command only
        /// </summary>
        public const string AvailableAgentVersionCode="AvailableAgentVersionCode";

        /// <summary>
        /// List of Apps fetched from the server
        /// </summary>
        public const string AppList = "ManagedApps";

        /// <summary>
        /// Application catalog summary parsed from App list XML
        /// </summary>
        public const string AppSummary = "AppCatalogSummary";

        /// <summary>
        /// Contains the current channel uri
        /// </summary>
        public const string ChannelUri= "ChannelUri";

        /// <summary>
        /// Contains the enabled state of the complete enrollment button
        /// </summary>
        public const string CompleteEnrollmentButtonEnabledState = "CompleteEnrollmentButtonEnabledState";

        /// <summary>
        /// Contains the enabled state of the open workplace button
        /// </summary>
        public const string OpenWorkplaceButtonEnabledState = "OpenWorkplaceButtonEnabledState";

        /// <summary>
        /// Indicates that a wipe command  was received and the reboot is pending
        /// </summary>
        public const string IsWipeCommandReceived = "WipeCommand";

        /// <summary>
        /// Legacy data file used in v1.4 and prior monolithic app to store values.
        /// </summary>
        public const string LegacyDataFile = "FensaNiaDataFile.txt";
    }
}
