/*
 * Holds one app record's fields as received. AppPackage.getAppData copies them into the display
 * model. It uses AppType "EnterpriseApp" to decide how the icon and file URLs are built. It also
 * uses AppStatus and AppAction to choose the package status.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Framework.Utilities;

namespace VelsaBex.Models
{
    public class AppPackageData
    {
        public string AppCategory { get; set; }
        public string AppAction { get; set; }
        public bool IsInstalled { get; set; }
        public string AppVersion { get; set; }
        public string AppFileUrl { get; set; }
        public int AppId { get; set; }
        public string AppIdentifier { get; set; }
        public bool IsPaidApp { get; set; }
        public bool IsVppLicensed { get; set; }
        public string AppDescription { get; set; }
        public string AppIconImageUrl { get; set; }
        public string AppName { get; set; }
        public string AppCategoryKey { get; set; }
        public bool IsMarkedForDelete { get; set; }
        public string AppStatus { get; set; }
        public string AppType { get; set; }
        public string AppImageBackground { get; set; }
        public AppPackageData()
        {}
    }
}
