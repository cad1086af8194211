/*
 * One label-count row of the installation status list; the page builds two of these.
 */
using VelsaBex.Models;
using Framework.Utilities;

namespace VelsaBex.Models
{
    public class InstallationStatus
    {
        public string Label { get; set; }
        public string Count { get; set; }

        public InstallationStatus()
        { }

        public InstallationStatus(string label, string count)
        {
            this.Label = label;
            this.Count = count;
        }
    }
}
