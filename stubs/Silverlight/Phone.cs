// Stand-in for the Windows Phone UI (Microsoft.Phone.Controls, Microsoft.Phone.Shell): the frame with the
// phone's navigation order (Navigate returns at once; later, on the UI thread, the new page is built, the old
// page's OnNavigatedFrom runs with the new page as e.Content, then the new page's OnNavigatedTo), live pages on
// the back stack, the back key, pivots, long list selectors, the app bar and the app's lifetime events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly List<JournalEntry> backStack = new List<JournalEntry>();
        private readonly NavigationService navigationService;

        public PhoneApplicationFrame()
        {
            navigationService = new NavigationService(this);
            Root = this;
        }

        /// <summary>The frame the app created last: the one the phone shows.</summary>
        internal static PhoneApplicationFrame Root { get; private set; }

        public event NavigatedEventHandler Navigated;

        public event NavigationFailedEventHandler NavigationFailed;

        public UriMapperBase UriMapper { get; set; }

        public Uri CurrentSource { get; private set; }

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() => NavigateNow(source));
            return true;
        }

        public void GoBack()
        {
            Dispatcher.BeginInvoke(() =>
            {
                JournalEntry entry = backStack[backStack.Count - 1];
                backStack.RemoveAt(backStack.Count - 1);
                Show((Page)entry.Content, entry.Source, NavigationMode.Back);
            });
        }

        public JournalEntry RemoveBackEntry()
        {
            if (backStack.Count == 0)
            {
                return null;
            }
            JournalEntry entry = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            return entry;
        }

        private void NavigateNow(Uri source)
        {
            Uri mapped = UriMapper == null ? source : UriMapper.MapUri(source);
            Page page;
            try
            {
                string path = mapped.OriginalString.Split('?')[0];
                var assembly = Application.Current.GetType().Assembly;
                string className = (string)Application.LoadXaml(assembly, path).Attribute(XamlLoader.X + "Class");
                page = (Page)Activator.CreateInstance(assembly.GetType(className, true));
            }
            catch (Exception ex)
            {
                Exception cause = ex is System.Reflection.TargetInvocationException ? ex.InnerException : ex;
                var failed = new NavigationFailedEventArgs(mapped, cause);
                if (NavigationFailed != null)
                {
                    NavigationFailed(this, failed);
                }
                if (failed.Handled)
                {
                    return;
                }
                throw cause;
            }
            if (Content is Page)
            {
                backStack.Add(new JournalEntry(CurrentSource, Content));
            }
            Show(page, mapped, NavigationMode.New);
        }

        private void Show(Page page, Uri source, NavigationMode mode)
        {
            page.NavigationService = navigationService;
            page.NavigationContext = new NavigationContext(source);
            var args = new NavigationEventArgs(page, source, mode);
            Page old = Content as Page;
            if (old != null)
            {
                old.RaiseNavigatedFrom(args);
            }
            Content = page;
            CurrentSource = source;
            if (Navigated != null)
            {
                Navigated(this, args);
            }
            page.RaiseNavigatedTo(args);
        }

        /// <summary>The back key: the page may cancel it; otherwise the frame goes back, or the app closes.</summary>
        internal bool PressBack()
        {
            var args = new CancelEventArgs();
            if (Content is PhoneApplicationPage page)
            {
                page.RaiseBackKeyPress(args);
            }
            if (args.Cancel)
            {
                return true;
            }
            if (CanGoBack)
            {
                GoBack();
                return true;
            }
            Shell.PhoneApplicationService.Current.RaiseClosing();
            return false;
        }
    }

    public class PhoneApplicationPage : Page
    {
        public Shell.IApplicationBar ApplicationBar { get; set; }

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal void RaiseBackKeyPress(CancelEventArgs e)
        {
            OnBackKeyPress(e);
        }
    }

    public class Pivot : Control
    {
        private readonly List<object> items = new List<object>();

        public IList Items
        {
            get { return items; }
        }

        public override IEnumerable<object> LogicalChildren
        {
            get { return items; }
        }

        internal override void AddChild(object child)
        {
            Adopt(child);
            items.Add(child);
        }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class LongListSelector : Control
    {
        public event SelectionChangedEventHandler SelectionChanged;

        public IEnumerable ItemsSource
        {
            get { return GetValue("ItemsSource") as IEnumerable; }
            set { SetValue("ItemsSource", value); }
        }

        public DataTemplate ItemTemplate { get; set; }

        public object SelectedItem
        {
            get { return GetValue("SelectedItem"); }
            set
            {
                object old = SelectedItem;
                SetValue("SelectedItem", value);
                if (!Equals(old, value) && SelectionChanged != null)
                {
                    SelectionChanged(this, new SelectionChangedEventArgs(
                        old == null ? new object[0] : new[] { old }, value == null ? new object[0] : new[] { value }));
                }
            }
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public sealed class LaunchingEventArgs : EventArgs
    {
    }

    public sealed class ClosingEventArgs : EventArgs
    {
    }

    public sealed class DeactivatedEventArgs : EventArgs
    {
    }

    public sealed class ActivatedEventArgs : EventArgs
    {
        public bool IsApplicationInstancePreserved { get; internal set; }
    }

    /// <summary>The app's lifetime events, raised by the phone.</summary>
    public sealed class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        internal void RaiseLaunching()
        {
            if (Launching != null)
            {
                Launching(this, new LaunchingEventArgs());
            }
        }

        internal void RaiseClosing()
        {
            if (Closing != null)
            {
                Closing(this, new ClosingEventArgs());
            }
        }
    }

    public interface IApplicationBar
    {
        bool IsVisible { get; set; }

        bool IsMenuEnabled { get; set; }

        IList Buttons { get; }
    }

    public sealed class ApplicationBar : IApplicationBar
    {
        private readonly List<object> buttons = new List<object>();

        public bool IsVisible { get; set; }

        public bool IsMenuEnabled { get; set; }

        public IList Buttons
        {
            get { return buttons; }
        }
    }

    public sealed class ApplicationBarIconButton
    {
        public ApplicationBarIconButton(Uri iconUri)
        {
            IconUri = iconUri;
            IsEnabled = true;
        }

        public event EventHandler Click;

        public Uri IconUri { get; set; }

        public string Text { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>Raises Click, as when the user taps the button.</summary>
        public bool PerformClick()
        {
            if (!IsEnabled)
            {
                return false;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
            return true;
        }
    }
}
