using System;
using System.Linq;

namespace Framework.Constants
{
    public sealed class AppCatalogConstants
    {
        #region Constructor

        private AppCatalogConstants()
        {
        }

        #endregion

        #region Constant Strings

        /// <summary>
        /// Application status key in web service response
        /// </summary>
        public const string YetToInstall = "YetToInstall";

        /// <summary>
        /// Application status key in web service response
        /// </summary>
        public const string Installing = "Installing";

        /// <summary>
        /// Application status key in web service response
        /// </summary>
        public const string Installed = "Installed";

        /// <summary>
        /// Application status key in web service response
        /// </summary>
        public const string Install = "Install";

        /// <summary>
        /// Application status key in web service response
        /// </summary>
        public const string Update = "Update";

        /// <summary>
        /// The sync app catalog trigger message.  It is send when an app is uninstalled from Add/Remove
        /// feature in Windows 10 Mobile.
        /// </summary>
        public const string SyncAppCatalog = "SyncAppCatalog";
        
        /// <summary>
        /// Apps XML response node
        /// </summary>
        public const string ManagedApps = "ManagedApps";

        /// <summary>
        /// App catalog summary node
        /// </summary>
        public const string AppCatalogSummary = "AppCatalogSummary";

        /// <summary>
        /// App status node
        /// </summary>
        public const string AppStatus = "AppStatus";

        /// <summary>
        /// Application Category node
        /// </summary>
        public const string AppCategory = "AppCategory";

        /// <summary>
        /// Category Name node
        /// </summary>
        public const string CategoryName = "CategoryName";

        /// <summary>
        /// Category App Count node
        /// </summary>
        public const string CategoryAppCount = "CategoryAppCount";

        /// <summary>
        /// Category Key node
        /// </summary>
        public const string CategoryKey = "CategoryKey";

        /// <summary>
        /// App ID node
        /// </summary>
        public const string AppId = "AppId";

        /// <summary>
        /// PacakgeName node
        /// </summary>
        public const string PackageName = "packageName";

        /// <summary>
        /// CollectionId node
        /// </summary>
        public const string CollectionId = "CollectionID";

        /// <summary>
        /// AppVersion node
        /// </summary>
        public const string AppVersion = "AppVersion";

        /// <summary>
        /// Type corresponding to enterprise and LOB apps
        /// </summary>
        public const string EnterpriseApp = "EnterpriseApp";

        /// <summary>
        /// Type corressponding to store app, bundle app
        /// </summary>
        public const string StoreApp = "StoreApp";

        #endregion


        #region App Thumbnail configuration
        /// <summary>
        /// Default app thumbnail background color used in absence of app thumbnail icon.
        /// </summary>
        public const string ThumbnailDefaultBackgroundColor = "#0078D7";

        #endregion

        #region App Category Constants

        public const string Category_Books_Reference = "dc.db.mdm.appCategory.BooksReference";
        public const string Category_Business = "dc.db.mdm.appCategory.Business";
        public const string Category_Education = "dc.db.mdm.appCategory.Education";
        public const string Category_Entertainment = "dc.db.mdm.appCategory.Entertainment";
        public const string Category_Finance = "dc.db.mdm.appCategory.Finance";
        public const string Category_Food_Dining = "dc.db.mdm.appCategory.Food_Dining";
        public const string Category_Games = "dc.db.mdm.appCategory.Games";
        public const string Category_Government = "dc.db.mdm.appCategory.Government";
        public const string Category_Health_Fitness = "dc.db.mdm.appCategory.Healthcare_Fitness";
        public const string Category_Music_Videos = "dc.db.mdm.appCategory.MusicVideos";
        public const string Category_News_Weather = "dc.db.mdm.appCategory.NewsWeather";
        public const string Category_Photo = "dc.db.mdm.appCategory.Photo";
        public const string Category_Productivity = "dc.db.mdm.appCategory.Productivity";
        public const string Category_Security = "dc.db.mdm.appCategory.Security";
        public const string Category_Social = "dc.db.mdm.appCategory.Social";
        public const string Category_Shopping = "dc.db.mdm.appCategory.Shopping";
        public const string Category_Sports = "dc.db.mdm.appCategory.Sports";
        public const string Category_Tools = "dc.db.mdm.appCategory.Tools";
        public const string Category_Travel = "dc.db.mdm.appCategory.Travel";
        public const string NoAppCategoryLabel = "dc.mdm.NoAppDistributed";
        #endregion
    }
}
