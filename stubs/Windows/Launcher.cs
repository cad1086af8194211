// Stand-in for the phone's Windows.System.Launcher: a launched URI is recorded (the phone shows it) and
// reported as launched.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Windows.System
{
    public static class Launcher
    {
        private static readonly List<Uri> launched = new List<Uri>();

        /// <summary>The URIs launched so far, oldest first.</summary>
        public static IReadOnlyList<Uri> LaunchedUris
        {
            get { lock (launched) { return launched.ToArray(); } }
        }

        public static Task<bool> LaunchUriAsync(Uri uri)
        {
            lock (launched)
            {
                launched.Add(uri);
            }
            return Task.FromResult(true);
        }
    }
}
