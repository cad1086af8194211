// Stand-in for the phone's Windows.ApplicationModel.Package: the installed package's identity, whose version is
// the one the app's manifest (WMAppManifest.xml, embedded in the app) declares.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Windows.ApplicationModel
{
    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }

    public sealed class PackageId
    {
        internal PackageId(PackageVersion version)
        {
            Version = version;
        }

        public PackageVersion Version { get; private set; }
    }

    public sealed class Package
    {
        private static Package current;

        private Package(PackageId id)
        {
            Id = id;
        }

        public PackageId Id { get; private set; }

        /// <summary>The package of the loaded app, read from its manifest once.</summary>
        public static Package Current
        {
            get
            {
                if (current != null)
                {
                    return current;
                }
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    using (var stream = assembly.GetManifestResourceStream("WMAppManifest.xml"))
                    {
                        if (stream != null)
                        {
                            var declared = new Version(XDocument.Load(stream).Descendants("App").First().Attribute("Version").Value);
                            current = new Package(new PackageId(new PackageVersion
                            {
                                Major = (ushort)declared.Major,
                                Minor = (ushort)declared.Minor,
                                Build = (ushort)Math.Max(declared.Build, 0),
                                Revision = (ushort)Math.Max(declared.Revision, 0)
                            }));
                            return current;
                        }
                    }
                }
                throw new InvalidOperationException("No app manifest is loaded.");
            }
        }
    }
}
