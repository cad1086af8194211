// Stand-in for the phone itself: a text-mode phone. It does the host's part: creates the app, raises Launching,
// opens the manifest's start page, then shows the current screen as text and takes what the user does, waiting
// after each input until the app is idle. Message boxes are shown and answered as they come.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using PhoneStandIn;

namespace TextPhone
{
    public static class Program
    {
        private const string Help =
@"type NAME TEXT   type TEXT into the box NAME (empty TEXT clears it)
enter NAME       press Enter in the box NAME
tap NAME         tap the button NAME
pick LIST N      pick item N of the list LIST
bar TEXT         tap the app bar button TEXT
back             press the back key
task KIND        have a background task run: push, maintenance or servicing
help             show this list
quit             leave the phone";

        private static readonly Dictionary<string, string> tasks = new Dictionary<string, string>
        {
            { "push", "PushNotificationHandler" },
            { "maintenance", "MaintenanceTriggerHandler" },
            { "servicing", "ServicingCompleteHandler" }
        };

        private static int shownLaunches;

        public static int Main()
        {
            MessageBox.Handler = ShowMessageBox;
            Console.WriteLine("VelsaBex text phone. Type 'help' for the inputs.");
            try
            {
                Phone.Start(() => new VelsaBex.App());
                while (Phone.IsRunning)
                {
                    ShowScreen();
                    Console.Write("> ");
                    string line = Console.ReadLine();
                    if (line == null || line.Trim() == "quit")
                    {
                        break;
                    }
                    Execute(line.Trim());
                }
                Console.WriteLine(Phone.IsRunning ? "Phone off." : "The app closed.");
                return 0;
            }
            catch (ApplicationTerminatedException ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.InnerException);
                return 1;
            }
        }

        private static void Execute(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0] : string.Empty;
            try
            {
                switch (verb)
                {
                    case "type" when words.Length >= 2:
                        Phone.Type(words[1], words.Length > 2 ? words[2] : string.Empty);
                        break;
                    case "enter" when words.Length == 2:
                        Phone.PressEnter(words[1]);
                        break;
                    case "tap" when words.Length == 2:
                        if (!Phone.Tap(words[1])) Console.WriteLine("(" + words[1] + " is disabled or hidden)");
                        break;
                    case "pick" when words.Length == 3:
                        Phone.Pick(words[1], int.Parse(words[2]) - 1);
                        break;
                    case "bar" when words.Length >= 2:
                        Phone.TapAppBar(line.Substring(4).Trim());
                        break;
                    case "back":
                        Phone.Back();
                        break;
                    case "task" when words.Length == 2 && tasks.ContainsKey(words[1]):
                        Phone.RunTask(tasks[words[1]]);
                        Console.WriteLine("(the " + words[1] + " task ran)");
                        break;
                    case "":
                        break;
                    default:
                        Console.WriteLine(Help);
                        break;
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is InvalidOperationException || ex is FormatException || ex is InvalidCastException)
            {
                Console.WriteLine("(" + ex.Message + ")");
            }
        }

        private static MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButton button)
        {
            Console.WriteLine();
            Console.WriteLine("+-- " + caption);
            foreach (string line in text.Split('\n'))
            {
                Console.WriteLine("| " + line.TrimEnd('\r'));
            }
            Console.Write(button == MessageBoxButton.OKCancel ? "+-- [ok] [cancel] > " : "+-- [ok] > ");
            string answer = (Console.ReadLine() ?? string.Empty).Trim();
            return button == MessageBoxButton.OKCancel && answer == "cancel" ? MessageBoxResult.Cancel : MessageBoxResult.OK;
        }

        private static void ShowScreen()
        {
            PhoneApplicationPage page = Phone.Page;
            Console.WriteLine();
            Console.WriteLine("==== " + (page == null ? "(no page)" : page.GetType().Name) + " ====");
            if (page != null)
            {
                Show(page, string.Empty);
                if (page.ApplicationBar != null && page.ApplicationBar.IsVisible)
                {
                    Console.WriteLine("app bar: " + string.Join(" ", page.ApplicationBar.Buttons.Cast<ApplicationBarIconButton>().Select(b => "[" + b.Text + "]")));
                }
            }
            if (Clipboard.ContainsText())
            {
                Console.WriteLine("clipboard: " + Clipboard.GetText());
            }
            var launched = Windows.System.Launcher.LaunchedUris;
            for (; shownLaunches < launched.Count; shownLaunches++)
            {
                Console.WriteLine("launched: " + launched[shownLaunches].OriginalString);
            }
        }

        private static void Show(object node, string indent)
        {
            var element = node as FrameworkElement;
            if (element == null || element.Visibility != Visibility.Visible)
            {
                return;
            }
            string name = string.IsNullOrEmpty(element.Name) ? string.Empty : element.Name + ": ";
            string state = element is Control control && !control.IsEnabled && !(element is ProgressBar) ? " (disabled)" : string.Empty;
            switch (element)
            {
                case TextBlock block:
                    if (block.Text.Length > 0) Console.WriteLine(indent + name + block.Text);
                    return;
                case TextBox box:
                    Console.WriteLine(indent + name + "[" + box.Text + "]" + state);
                    return;
                case PasswordBox password:
                    Console.WriteLine(indent + name + "[" + new string('*', password.Password.Length) + "]" + state);
                    return;
                case Button button:
                    Console.WriteLine(indent + name + "<" + button.Content + ">" + state);
                    return;
                case ProgressBar progress:
                    Console.WriteLine(indent + name + "(working...)");
                    return;
                case LongListSelector list:
                    ShowList(list, name, indent);
                    return;
                case PivotItem pivot:
                    Console.WriteLine(indent + "-- " + pivot.Header + " --");
                    break;
            }
            foreach (object child in element.LogicalChildren)
            {
                Show(child, indent + (element is PivotItem ? "  " : string.Empty));
            }
        }

        private static void ShowList(LongListSelector list, string name, string indent)
        {
            Console.WriteLine(indent + name.TrimEnd(' '));
            int number = 0;
            foreach (string[] texts in Phone.Items(list))
            {
                Console.WriteLine(indent + "  " + ++number + ". " + string.Join("  ", texts));
            }
        }
    }
}
