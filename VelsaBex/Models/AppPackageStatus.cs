/*
 * Status values that an app package can carry in the managed app list.
 */
namespace VelsaBex.Models
{
    public enum AppPackageStatus
    {
        Unknown,
        New,
        Update,
        Installed
    }

}
