/*
 * Maps string keys to localized text from AppResources: a caption and a message for enrollment and
 * server errors, and a display name for app categories. One shared instance is reached through
 * Instance and holds no state of its own, so the lookups can be called in any order. Unknown error
 * keys are logged through AppLogger before a fallback is returned, while unknown category keys
 * fall back without logging.
 */
namespace VelsaBex.Utilities
{
    using Framework.AppDebug;

    using VelsaBex.Resources;

    /// <summary>
    /// Each lookup is an exact, case-sensitive switch on the key; a null key matches no case and
    /// takes the default branch.
    /// </summary>
    public class LocalizationMap
    {
        #region Declarations

        /// <summary>
        /// The _instance.
        /// </summary>
        private static LocalizationMap instance;
        #endregion 

        #region Constructors and Destructors

        /// <summary>
        ///   Prevents a default instance of the <see cref="LocalizationMap" /> class from being created.
        /// </summary>
        private LocalizationMap()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        ///   Gets Instance.
        /// </summary>
        public static LocalizationMap Instance
        {
            // The instance is created on first access, and later calls return that same object.
            get
            {
                if (instance == null)
                {
                    instance = new LocalizationMap();
                }

                return instance;
            }
        }

        #endregion

        /// <summary>
        /// The get error caption for key.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetErrorCaptionForKey(string key)
        {
            // All twelve recognised error keys share the generic Error caption, so the caption
            // carries no per-key information and only the message differs.
            switch (key)
            {
                case "dc.mdm.enroll.ad_val_failed":
                case "dc.mdm.enroll.otp_val_failed":
                case "dc.mdm.enroll.otp_expired":
                case "dc.mdm.enroll.invalid_server_name":
                case "dc.mdm.enroll.invalid_server_port":
                case "dc.mdm.server.not_reachable":
                case "dc.mdm.actionlog.enrollment.invalid_email":
                case "dc.mdm.enroll.self_enrollment_disable":
                case "dc.db.mdm.not_yet_enrolled_successfully":
                case "dc.mdm.server.incompatible_server":
                case "dc.mdm.server.response_null":
                case "dc.mdm.unknown":
                    return AppResources.Error;
                // Unknown keys yield an empty caption, unlike GetErrorMessageForKey, which falls
                // back to the Error text; for key "x" a caller gets caption "" and message
                // AppResources.Error.
                default:
                    AppLogger.Instance.WriteLogData("Message for key '" + key + "' not found in AppResources.");
                    return string.Empty;
            }
        }

        /// <summary>
        /// The get error message for key.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetErrorMessageForKey(string key)
        {
            // This switch recognises the same twelve keys as GetErrorCaptionForKey; a key added to
            // only one of the two switches gets its own text from that one and the fallback from
            // the other.
            switch (key)
            {
                // Directory validation failures and one-time-password validation failures both
                // show the same invalid-credentials text.
                case "dc.mdm.enroll.ad_val_failed":
                case "dc.mdm.enroll.otp_val_failed":
                    return AppResources.ErrorInvalidCredentials;
                case "dc.mdm.enroll.otp_expired":
                    return AppResources.ErrorOtpExpired;
                case "dc.mdm.enroll.invalid_server_name":
                    return AppResources.ErrorInvalidServerName;
                case "dc.mdm.enroll.invalid_server_port":
                    return AppResources.ErrorInValidPortNumber;
                case "dc.mdm.server.not_reachable":
                    return AppResources.ErrorServerNotReachable;
                case "dc.mdm.server.response_null":
                    return AppResources.ServerResponseNull;
                case "dc.mdm.actionlog.enrollment.invalid_email":
                    return AppResources.ErrorInvalidUserEmail;
                case "dc.mdm.enroll.self_enrollment_disable":
                    return AppResources.ErrorSelfEnrollmentIsDisabled;
                case "dc.db.mdm.not_yet_enrolled_successfully":
                    return AppResources.ErrorMdmEnrollmentIncomplete;
                case "dc.mdm.server.incompatible_server":
                    return AppResources.AppNotCompatibleWithServerMessage;
                case "dc.mdm.unknown":
                    return AppResources.Error;
                // The fallback is never empty, so a message box built from this result always has
                // some text to show.
                default:
                    AppLogger.Instance.WriteLogData("Caption for key '" + key + "' not found in AppResources.");
                    return AppResources.Error;
            }
        }

        /// <summary>
        /// Returns the localized name for one of nineteen app-category keys, or the
        /// NoAppCategoryLabel text when the key says no app has been distributed.
        /// </summary>
        public string GetAppCategoryNameForKey(string key)
        {
            switch (key)
            {
                case "dc.db.mdm.appCategory.BooksReference":
                    return AppResources.Category_Books_Reference;
                case "dc.db.mdm.appCategory.Business":
                    return AppResources.Category_Business;
                case "dc.db.mdm.appCategory.Education":
                    return AppResources.Category_Education;
                case "dc.db.mdm.appCategory.Entertainment":
                    return AppResources.Category_Entertainment;
                case "dc.db.mdm.appCategory.Finance":
                    return AppResources.Category_Finance;
                case "dc.db.mdm.appCategory.Food_Dining":
                    return AppResources.Category_Food_Dining;
                case "dc.db.mdm.appCategory.Games":
                    return AppResources.Category_Games;
                case "dc.db.mdm.appCategory.Government":
                    return AppResources.Category_Government;
                // The key spells Healthcare_Fitness while the resource is named
                // Category_Health_Fitness; both names must stay as written for the mapping to
                // match.
                case "dc.db.mdm.appCategory.Healthcare_Fitness":
                    return AppResources.Category_Health_Fitness;
                case "dc.db.mdm.appCategory.MusicVideos":
                    return AppResources.Category_Music_Videos;
                case "dc.db.mdm.appCategory.NewsWeather":
                    return AppResources.Category_News_Weather;
                case "dc.db.mdm.appCategory.Photo":
                    return AppResources.Category_Photo;
                case "dc.db.mdm.appCategory.Productivity":
                    return AppResources.Category_Productivity;
                case "dc.db.mdm.appCategory.Security":
                    return AppResources.Category_Security;
                case "dc.db.mdm.appCategory.Shopping":
                    return AppResources.Category_Shopping;
                case "dc.db.mdm.appCategory.Social":
                    return AppResources.Category_Social;
                case "dc.db.mdm.appCategory.Sports":
                    return AppResources.Category_Sports;
                case "dc.db.mdm.appCategory.Tools":
                    return AppResources.Category_Tools;
                case "dc.db.mdm.appCategory.Travel":
                    return AppResources.Category_Travel;
                // This key uses the dc.mdm prefix rather than dc.db.mdm.appCategory, unlike every
                // other case in this switch.
                case "dc.mdm.NoAppDistributed":
                    return AppResources.NoAppCategoryLabel;
                // Unrecognised categories, including a null key, fall back to the generic Category
                // label, and nothing is logged for them.
                default:
                    return AppResources.Category;
            }
        }
    }
}
