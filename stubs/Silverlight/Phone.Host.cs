// Part of the Silverlight stand-in: the phone's own side of running the app, as a user drives it (start, type,
// tap, pick, the back key, a background task's trigger), each step followed by a wait until the app is idle.
// Used by the text-mode phone and by the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Windows.ApplicationModel.Background;

namespace PhoneStandIn
{
    public static class Phone
    {
        private static readonly TimeSpan patience = TimeSpan.FromSeconds(60);

        private static System.Windows.Threading.Dispatcher UI
        {
            get { return Deployment.Current.Dispatcher; }
        }

        /// <summary>False once the back key has closed the app.</summary>
        public static bool IsRunning { get; private set; }

        public static PhoneApplicationFrame Frame
        {
            get { return PhoneApplicationFrame.Root; }
        }

        public static PhoneApplicationPage Page
        {
            get { return Frame.Content as PhoneApplicationPage; }
        }

        /// <summary>Starts the app as the phone does: creates it, raises Launching, opens the manifest's start page.</summary>
        public static void Start(Func<Application> createApp)
        {
            Do(() =>
            {
                Application app = createApp();
                XDocument manifest = XDocument.Load(app.GetType().Assembly.GetManifestResourceStream("WMAppManifest.xml"));
                string startPage = manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
                PhoneApplicationService.Current.RaiseLaunching();
                Frame.Navigate(new Uri("/" + startPage, UriKind.Relative));
                IsRunning = true;
            });
        }

        /// <summary>Runs the app's UI work until it is idle.</summary>
        public static void Do(Action action)
        {
            UI.BeginInvoke(action);
            if (!UI.RunUntilIdle(patience))
            {
                throw new TimeoutException("The app did not become idle.");
            }
        }

        /// <summary>The named element of the current page.</summary>
        public static T Find<T>(string name) where T : class
        {
            T found = Page == null ? null : Page.FindName(name) as T;
            if (found == null)
            {
                throw new ArgumentException("No " + typeof(T).Name + " named " + name + " on this page.");
            }
            return found;
        }

        public static void Type(string name, string text)
        {
            Control box = Find<Control>(name) as PasswordBox ?? (Control)Find<TextBox>(name);
            Do(() =>
            {
                if (box is PasswordBox password)
                {
                    password.Password = text;
                }
                else
                {
                    ((TextBox)box).Text = text;
                }
            });
        }

        public static void PressEnter(string name)
        {
            Control box = Find<Control>(name);
            Do(() => box.RaiseKeyUp(Key.Enter));
        }

        /// <summary>Taps the named button; false when it is disabled or hidden.</summary>
        public static bool Tap(string name)
        {
            bool tapped = false;
            Button button = Find<Button>(name);
            Do(() => tapped = button.PerformClick());
            return tapped;
        }

        public static void Pick(string listName, int index)
        {
            LongListSelector list = Find<LongListSelector>(listName);
            object item = list.ItemsSource.Cast<object>().ElementAt(index);
            Do(() => list.SelectedItem = item);
        }

        public static bool TapAppBar(string text)
        {
            bool tapped = false;
            ApplicationBarIconButton button = Page.ApplicationBar?.Buttons.Cast<ApplicationBarIconButton>().FirstOrDefault(b => b.Text == text)
                ?? throw new ArgumentException("No app bar button " + text + " on this page.");
            Do(() => tapped = button.PerformClick());
            return tapped;
        }

        /// <summary>Each item of the list as its item template shows it: the texts of its text blocks.</summary>
        public static IEnumerable<string[]> Items(LongListSelector list)
        {
            foreach (object item in list.ItemsSource ?? new object[0])
            {
                var view = (FrameworkElement)list.ItemTemplate.LoadContent();
                view.DataContext = item;
                yield return Texts(view).ToArray();
            }
        }

        private static IEnumerable<string> Texts(FrameworkElement element)
        {
            if (element is TextBlock block && block.Text.Length > 0)
            {
                yield return block.Text;
            }
            foreach (FrameworkElement child in element.LogicalChildren.OfType<FrameworkElement>())
            {
                foreach (string text in Texts(child))
                {
                    yield return text;
                }
            }
        }

        /// <summary>The back key: the app goes back a page or, with none left, closes.</summary>
        public static void Back()
        {
            Do(() => IsRunning = Frame.PressBack());
        }

        /// <summary>Has the phone run the registered background task as when its trigger fires.</summary>
        public static void RunTask(string taskName)
        {
            BackgroundTaskRegistration registration = BackgroundTaskRegistration.AllTasks.Values.FirstOrDefault(t => t.Name == taskName);
            if (registration == null)
            {
                throw new ArgumentException("No background task " + taskName + " is registered.");
            }
            Task run = registration.RunAsync();
            UI.RunUntil(() => run.IsCompleted, patience);
            Do(() => run.GetAwaiter().GetResult());
        }
    }
}
