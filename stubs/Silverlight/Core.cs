// Stand-in for Silverlight's core element model (System.Windows, System.Windows.Data, System.Windows.Input,
// System.Windows.Markup): elements keep their property values by name, and a {Binding} is evaluated against
// the inherited DataContext whenever its property is read. No drawing.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;

namespace System.Windows.Data
{
    public sealed class Binding
    {
        public Binding(string path)
        {
            Path = path ?? string.Empty;
        }

        public string Path { get; private set; }

        /// <summary>The value at the binding's path from the source; the source itself for an empty path.</summary>
        internal object Evaluate(object source)
        {
            foreach (string name in Path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (source == null)
                {
                    return null;
                }
                PropertyInfo property = source.GetType().GetProperty(name);
                source = property == null ? null : property.GetValue(source);
            }
            return source;
        }
    }
}

namespace System.Windows.Input
{
    public enum Key { None = 0, Back = 1, Tab = 2, Enter = 3, Escape = 8, Space = 9 }

    public sealed class KeyEventArgs : RoutedEventArgs
    {
        public KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }

        public bool Handled { get; set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}

namespace System.Windows.Markup
{
    public sealed class XmlLanguage
    {
        private XmlLanguage(string tag)
        {
            IetfLanguageTag = tag;
        }

        public string IetfLanguageTag { get; private set; }

        public static XmlLanguage GetLanguage(string ietfLanguageTag)
        {
            CultureInfo.GetCultureInfo(ietfLanguageTag);
            return new XmlLanguage(ietfLanguageTag);
        }
    }
}

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum FlowDirection { LeftToRight, RightToLeft }

    public enum MessageBoxButton { OK = 0, OKCancel = 1 }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        internal static Thickness Parse(string text)
        {
            double[] parts = text.Split(',').Select(part => double.Parse(part, CultureInfo.InvariantCulture)).ToArray();
            return parts.Length == 1 ? new Thickness(parts[0], parts[0], parts[0], parts[0])
                : parts.Length == 2 ? new Thickness(parts[0], parts[1], parts[0], parts[1])
                : new Thickness(parts[0], parts[1], parts[2], parts[3]);
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public sealed class DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }

    public delegate void DependencyPropertyChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e);

    /// <summary>An object whose property values are kept by name and may be bound.</summary>
    public class DependencyObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Threading.Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }

        internal virtual object BindingSource
        {
            get { return null; }
        }

        /// <summary>The property's value; a bound property's value is read from the binding source now.</summary>
        protected internal object GetValue(string name)
        {
            object value;
            values.TryGetValue(name, out value);
            Binding binding = value as Binding;
            return binding == null ? value : binding.Evaluate(BindingSource);
        }

        protected internal void SetValue(string name, object value)
        {
            values[name] = value;
        }

        internal bool HasValue(string name)
        {
            return values.ContainsKey(name);
        }
    }

    public class UIElement : DependencyObject
    {
        public event KeyEventHandler KeyUp;

        public Visibility Visibility
        {
            get { return (Visibility)(GetValue("Visibility") ?? Visibility.Visible); }
            set { SetValue("Visibility", value); }
        }

        /// <summary>Raises KeyUp, as when the user releases a key in the element.</summary>
        public void RaiseKeyUp(Key key)
        {
            if (KeyUp != null)
            {
                KeyUp(this, new KeyEventArgs(key));
            }
        }
    }

    /// <summary>An element of the logical tree with a name, a DataContext inherited from its parent, and a margin.</summary>
    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }

        public FrameworkElement Parent { get; internal set; }

        public object DataContext
        {
            get { return HasValue("DataContext") ? GetValue("DataContext") : Parent == null ? null : Parent.DataContext; }
            set { SetValue("DataContext", value); }
        }

        internal override object BindingSource
        {
            get { return DataContext; }
        }

        public Thickness Margin
        {
            get { return (Thickness)(GetValue("Margin") ?? new Thickness()); }
            set { SetValue("Margin", value); }
        }

        public Markup.XmlLanguage Language { get; set; }

        public FlowDirection FlowDirection { get; set; }

        /// <summary>The element's children in the logical tree.</summary>
        public virtual IEnumerable<object> LogicalChildren
        {
            get { return Enumerable.Empty<object>(); }
        }

        internal virtual void AddChild(object child)
        {
            throw new InvalidOperationException(GetType().Name + " takes no children.");
        }

        internal void Adopt(object child)
        {
            if (child is FrameworkElement element)
            {
                element.Parent = this;
            }
        }

        public object FindName(string name)
        {
            foreach (object child in LogicalChildren)
            {
                FrameworkElement element = child as FrameworkElement;
                if (element == null)
                {
                    continue;
                }
                if (element.Name == name)
                {
                    return element;
                }
                object found = element.FindName(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public static class MessageBox
    {
        /// <summary>Shows a message box and returns the button the user chose; the phone shows it and answers.</summary>
        public static Func<string, string, MessageBoxButton, MessageBoxResult> Handler { get; set; }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            if (Handler == null)
            {
                throw new InvalidOperationException("No phone shows message boxes.");
            }
            return Handler(messageBoxText, caption, button);
        }
    }

    public static class Clipboard
    {
        private static string text;

        public static void SetText(string text)
        {
            Clipboard.text = text;
        }

        public static string GetText()
        {
            return text ?? string.Empty;
        }

        public static bool ContainsText()
        {
            return !string.IsNullOrEmpty(text);
        }
    }

    public sealed class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; private set; }

        public bool Handled { get; set; }
    }

    public sealed class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public sealed class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    /// <summary>The app object: one at a time, with its XAML-declared lifetime objects.</summary>
    public class Application
    {
        public Application()
        {
            Current = this;
            ApplicationLifetimeObjects = new List<object>();
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public IList ApplicationLifetimeObjects { get; private set; }

        public SilverlightHost Host { get; private set; }

        public UIElement RootVisual { get; set; }

        /// <summary>Loads the XAML named by "/Assembly;component/path" into the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, 2, StringSplitOptions.None);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            XamlLoader.Load(component, LoadXaml(assembly, parts[1]));
        }

        /// <summary>The XAML file that the build placed in the assembly at the given path.</summary>
        internal static XElement LoadXaml(Assembly assembly, string path)
        {
            using (Stream stream = assembly.GetManifestResourceStream(path.TrimStart('/')))
            {
                if (stream == null)
                {
                    throw new InvalidOperationException("No XAML at " + path);
                }
                return XDocument.Load(stream).Root;
            }
        }

        /// <summary>Raises UnhandledException; true when a handler marked the exception handled.</summary>
        internal bool RaiseUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception);
            if (UnhandledException != null)
            {
                UnhandledException(this, args);
            }
            return args.Handled;
        }
    }
}
