using System.Collections.Generic;
using Framework.Constants;
using Framework.Utilities;
using Newtonsoft.Json;

namespace Framework.Enrollment
{
    /// <summary>
    /// The data gathered while the phone enrolls with the MDM server. It is stored as JSON under LoginData,
    /// so that the app continues from where the user left it.
    /// </summary>
    public class EnrollmentData
    {
        #region Properties

        public string ServerUrl { get; set; }
        public string Udid { get; set; }
        public string EmailAddress { get; set; }
        public string RegistrationType { get; set; }
        public string ManagedDeviceId { get; set; }
        public string AuthMode { get; set; }
        public string EnrollmentRequestId { get; set; }
        public string UserName { get; set; }
        public List<string> DomainNameList { get; set; }
        public bool IsLanguagePackEnabled { get; set; }
        public string OwnedBy { get; set; }
        public bool IsMdmClientInstalled { get; set; }
        public string CustomerId { get; set; }
        public string MdmClientToken { get; set; }
        public string EnrollmentAddress { get; set; }
        public string AgentVersion { get; set; }
        public EnrollmentState EnrollmentState { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Stores the enrollment data as JSON in the local settings under LoginData
        /// </summary>
        public void StoreLoginData()
        {
            DataStore.StoreValueInLocalSettings(LocalDataConstants.LoginData, JsonConvert.SerializeObject(this));
        }

        /// <summary>
        /// Stores the values other parts of the app read on their own under their own keys.
        /// A value not yet known is not stored.
        /// </summary>
        public void PopulateFrequentKeys()
        {
            if (ServerUrl != null)
            {
                DataStore.StoreValueInLocalSettings(LocalDataConstants.ServerUrl, ServerUrl);
            }

            if (Udid != null)
            {
                DataStore.StoreValueInLocalSettings(LocalDataConstants.Udid, Udid);
            }

            DataStore.StoreValueInLocalSettings(LocalDataConstants.IsLanguagePackEnabled, IsLanguagePackEnabled.ToString());
        }

        #endregion
    }
}
