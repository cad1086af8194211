using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using PhoneStandIn;

namespace VelsaBex.Tests
{
    /// <summary>Runs the app on the phone stand-in against the server stand-in, as a user does.</summary>
    public abstract class PhoneTest : WithServer
    {
        /// <summary>The message boxes shown, as "caption: text".</summary>
        protected readonly List<string> Shown = new List<string>();

        /// <summary>The user's answers to the coming message boxes; OK when none is left.</summary>
        protected readonly Queue<MessageBoxResult> Answers = new Queue<MessageBoxResult>();

        protected PhoneTest()
        {
            typeof(App).GetField("viewModel", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            MessageBox.Handler = (text, caption, button) =>
            {
                Shown.Add(caption + ": " + text);
                return Answers.Count > 0 ? Answers.Dequeue() : MessageBoxResult.OK;
            };
        }

        protected static void Launch()
        {
            Phone.Start(() => new App());
        }

        protected static string Screen
        {
            get { return Phone.Page.GetType().Name; }
        }

        protected static string Text(string name)
        {
            object element = Phone.Page.FindName(name);
            return element is TextBox box ? box.Text : element is TextBlock block ? block.Text : ((ContentControl)element).Content?.ToString();
        }

        protected static bool Enabled(string name)
        {
            return Phone.Find<Control>(name).IsEnabled;
        }

        /// <summary>The items of the named list as its item template shows them.</summary>
        protected static string[] Items(string listName)
        {
            return Phone.Items(Phone.Find<LongListSelector>(listName)).Select(texts => string.Join(" ", texts)).ToArray();
        }

        /// <summary>Fills in the Discover page for this server and the email, and taps Continue.</summary>
        protected static void Discover(string email)
        {
            var server = new Uri(ServerUrl);
            Phone.Type("ReadServerName", server.Host);
            Phone.Type("ReadServerPort", server.Port.ToString());
            Phone.Type("UserEmail", email);
            Phone.Tap("ContinueButton");
        }
    }
}
