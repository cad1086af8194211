/*
 * Exposes one shared AppResources instance through an instance property so string resources can be
 * bound to.
 */
using System.Windows;
using System.Windows.Controls;

using VelsaBex.Resources;

namespace VelsaBex
{
    /// <summary>
    /// Provides access to string resources.
    /// </summary>
    public class LocalizedStrings
    {
        private static AppResources _localizedResources = new AppResources();

        public AppResources LocalizedResources { get { return _localizedResources; } }
    }
}
