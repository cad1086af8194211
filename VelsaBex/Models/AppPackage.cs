/*
 * Turns raw app records into the model the page displays. getAppData reads the stored server URL
 * once. For enterprise apps it joins relative icon and file paths onto that URL. For other apps it
 * prefixes the icon path with "http:" and keeps the file URL as given. GetPackageStatus maps each
 * record's status and action strings onto AppPackageStatus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VelsaBex.Models;
using System.Runtime.CompilerServices;
using Framework.Utilities;
using Framework.Constants;

namespace VelsaBex.Models
{
    public class AppPackage
    {
        public string Id { get; set; }

        /// <summary>
        /// name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// image
        /// </summary>
        public string Thumbnail { get; set; }

        /// <summary>
        /// image background
        /// </summary>
        public string ThumbnailBackground { get; set; }

        /// <summary>
        /// version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// source uri for app download
        /// </summary>
        public string SourceUri { get; set; }

        /// <summary>
        /// current status of app
        /// </summary>
        public AppPackageStatus Status
        {
            get;
            set;
        }

        /// <summary>
        /// AppId holds the record's numeric id as text, while Id holds its AppIdentifier string.
        /// </summary>
        public string AppId { get; set; }
        public string AppCategory { get; set; }
        public string AppType { get; set; }

        /// <summary>
        /// Converts AppData to AppPackage
        /// </summary>
        /// <param name="appList"></param>
        /// <returns></returns>
        public static IEnumerable<AppPackage> getAppData(AppPackageData[] appList)
        {

            // appList must not be null, since foreach over null throws. Each record needs a
            // non-null AppType and AppIconImageUrl, and enterprise apps also need AppFileUrl,
            // because Equals and Replace are called on them.
            string serverUrl = DataStore.GetValueFromLocalSettings(LocalDataConstants.ServerUrl);
            List<AppPackage> transformedData = new List<AppPackage>();
            foreach (AppPackageData pkg in appList)
            {
                AppPackage app = new AppPackage()
                {
                    Id = pkg.AppIdentifier,
                    Name = pkg.AppName,
                    Description = pkg.AppDescription,
                    Version = pkg.AppVersion,
                    Thumbnail = (pkg.AppType.Equals("EnterpriseApp", StringComparison.OrdinalIgnoreCase) ? serverUrl : "http:") + pkg.AppIconImageUrl.Replace("\\", "//"),
                    Status = GetPackageStatus(pkg),
                    AppId = pkg.AppId.ToString(),
                    AppCategory = pkg.AppCategory,
                    AppType = pkg.AppType,
                    SourceUri = pkg.AppType.Equals("EnterpriseApp", StringComparison.OrdinalIgnoreCase) ? (serverUrl + pkg.AppFileUrl.Replace("\\", "//")) : pkg.AppFileUrl,
                    ThumbnailBackground = pkg.AppImageBackground == null ? AppCatalogConstants.ThumbnailDefaultBackgroundColor : pkg.AppImageBackground
                };
                transformedData.Add(app);
            }

            return transformedData;
        }

        private static AppPackageStatus GetPackageStatus(AppPackageData pkg)
        {
            // A null status or a null action gives Unknown, even when the status says installed.
            if (pkg.AppStatus == null || pkg.AppAction == null)
            {
                return AppPackageStatus.Unknown;
            }
            // The status test ignores case, so "installed" also counts. The action tests below are
            // ordinal and case-sensitive: "Update" gives Update, but "update" falls through to
            // Unknown.
            if (pkg.AppStatus.Equals("Installed", StringComparison.OrdinalIgnoreCase))
            {
                return AppPackageStatus.Installed;
            }
            else if (pkg.AppAction.Equals("Install"))
            {
                return AppPackageStatus.New;
            }

            else if (pkg.AppAction.Equals("Update"))
            {
                return AppPackageStatus.Update;
            }

            return AppPackageStatus.Unknown;


        }

    }
}
