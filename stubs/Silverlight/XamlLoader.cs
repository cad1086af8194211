// Part of the Silverlight stand-in: loads a XAML file into its component as the phone's XAML parser does: builds
// the element tree, sets the plain attributes (text, content, visibility, enabled, margin, ...), keeps {Binding}
// values for reading later, and wires event attributes to the component's handlers. Attributes the stand-in's
// classes have no property for (styles, fonts, alignment, attached properties) are left out: nothing is drawn.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>Applies the XAML's root element to the component (a page or the app).</summary>
        internal static void Load(object component, XElement root)
        {
            Apply(component, root, component);
        }

        /// <summary>Builds the element and its children; events are wired to the component's handlers.</summary>
        internal static object Create(XElement element, object component)
        {
            Type type = ResolveType(element.Name);
            object created = Activator.CreateInstance(type);
            Apply(created, element, component);
            return created;
        }

        private static Type ResolveType(XName name)
        {
            string ns = name.NamespaceName;
            string[] candidates = ns.StartsWith("clr-namespace:", StringComparison.Ordinal)
                ? new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] + "." + name.LocalName }
                : new[] { "System.Windows.Controls." + name.LocalName, "System.Windows." + name.LocalName };
            foreach (string candidate in candidates)
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(candidate)).FirstOrDefault(t => t != null);
                if (type != null)
                {
                    return type;
                }
            }
            throw new InvalidOperationException("Unknown XAML element " + name);
        }

        private static void Apply(object target, XElement element, object component)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None && !attribute.Name.LocalName.Contains("."))
                {
                    SetMember(target, attribute.Name.LocalName, attribute.Value, component);
                }
            }

            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    ((FrameworkElement)target).AddChild(Create(child, component));
                    continue;
                }
                PropertyInfo property = target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1));
                if (property == null)
                {
                    continue;
                }
                foreach (XElement value in child.Elements())
                {
                    if (property.PropertyType == typeof(DataTemplate))
                    {
                        property.SetValue(target, new DataTemplate(value.Elements().Single()));
                    }
                    else if (property.GetValue(target) is IList list)
                    {
                        list.Add(Create(value, component));
                    }
                    else
                    {
                        property.SetValue(target, Create(value, component));
                    }
                }
            }
        }

        private static void SetMember(object target, string name, string value, object component)
        {
            EventInfo handlerEvent = target.GetType().GetEvent(name);
            if (handlerEvent != null)
            {
                if (component != null)
                {
                    MethodInfo handler = FindMethod(component.GetType(), value);
                    handlerEvent.AddEventHandler(target, Delegate.CreateDelegate(handlerEvent.EventHandlerType, component, handler));
                }
                return;
            }

            PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null || property.SetMethod == null)
            {
                return;
            }
            if (value.StartsWith("{Binding", StringComparison.Ordinal))
            {
                ((DependencyObject)target).SetValue(name, new Binding(value.Substring(8).TrimEnd('}').Trim()));
            }
            else if (!value.StartsWith("{", StringComparison.Ordinal))
            {
                Type type = property.PropertyType;
                object converted = type == typeof(string) || type == typeof(object) ? value
                    : type.IsEnum ? Enum.Parse(type, value)
                    : type == typeof(Thickness) ? Thickness.Parse(value)
                    : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                property.SetValue(target, converted);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    return method;
                }
            }
            throw new InvalidOperationException("No handler " + name);
        }
    }
}
