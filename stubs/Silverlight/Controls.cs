// Stand-in for Silverlight's controls (System.Windows.Controls): plain classes with the members the app and its
// XAML use. No drawing; the phone shows them as text.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public event DependencyPropertyChangedEventHandler IsEnabledChanged;

        public bool IsEnabled
        {
            get { return (bool)(GetValue("IsEnabled") ?? true); }
            set
            {
                bool old = IsEnabled;
                SetValue("IsEnabled", value);
                if (old != value && IsEnabledChanged != null)
                {
                    IsEnabledChanged(this, new DependencyPropertyChangedEventArgs(old, value));
                }
            }
        }

        /// <summary>Takes the focus; nothing is drawn, so nothing shows it.</summary>
        public bool Focus()
        {
            return true;
        }
    }

    public class ContentControl : Control
    {
        public object Content
        {
            get { return GetValue("Content"); }
            set { Adopt(value); SetValue("Content", value); }
        }

        public override IEnumerable<object> LogicalChildren
        {
            get { return Content == null ? Enumerable.Empty<object>() : new[] { Content }; }
        }

        internal override void AddChild(object child)
        {
            Content = child;
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>Raises Click, as when the user taps the button; a disabled or hidden button takes no tap.</summary>
        public bool PerformClick()
        {
            if (!IsEnabled || Visibility != Visibility.Visible)
            {
                return false;
            }
            if (Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
            return true;
        }
    }

    public class Panel : FrameworkElement
    {
        private readonly List<UIElement> children = new List<UIElement>();

        public IList<UIElement> Children
        {
            get { return children; }
        }

        public override IEnumerable<object> LogicalChildren
        {
            get { return children; }
        }

        internal override void AddChild(object child)
        {
            Adopt(child);
            children.Add((UIElement)child);
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text
        {
            get { return GetValue("Text") is object text ? text.ToString() : string.Empty; }
            set { SetValue("Text", value); }
        }
    }

    public class TextBox : Control
    {
        public string Text
        {
            get { return (string)GetValue("Text") ?? string.Empty; }
            set { SetValue("Text", value); }
        }

        public bool IsReadOnly { get; set; }
    }

    public class PasswordBox : Control
    {
        public string Password
        {
            get { return (string)GetValue("Password") ?? string.Empty; }
            set { SetValue("Password", value); }
        }
    }

    public class ProgressBar : Control
    {
        public bool IsIndeterminate { get; set; }
    }

    public class UserControl : ContentControl
    {
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void RaiseNavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }

        internal void RaiseNavigatedFrom(NavigationEventArgs e)
        {
            OnNavigatedFrom(e);
        }
    }

    /// <summary>The XAML of one item's view, built anew for each item.</summary>
    public sealed class DataTemplate
    {
        private readonly XElement content;

        internal DataTemplate(XElement content)
        {
            this.content = content;
        }

        public DependencyObject LoadContent()
        {
            return (DependencyObject)XamlLoader.Create(content, null);
        }
    }

    public sealed class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }

        public IList RemovedItems { get; private set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
