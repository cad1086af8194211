/*
 * Exposes the agent's version: a fixed numeric code, and the installed app package's four-part
 * version read from the package identity when asked.
 */
namespace VelsaBex 
{
    using System;
    using Windows.ApplicationModel;
    
    public class AgentProperties
    {
        public const long AgentVersionCode = 3;

        private AgentProperties()
        {
        }

        public static string GetCurrentAgentVersion()
        {
            return string.Format("{0}.{1}.{2}.{3}",
                                    Package.Current.Id.Version.Major,
                                    Package.Current.Id.Version.Minor,
                                    Package.Current.Id.Version.Build,
                                    Package.Current.Id.Version.Revision);
        }
    }
    
}
