// Stand-in for Silverlight's System.Windows.ResourceDictionary: Source "/Assembly;component/path"
// loads that XAML file from the assembly's embedded resources, and the indexer gives the entry
// with that x:Key, created as the element it names (an element of this stand-in's own types).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    public class ResourceDictionary
    {
        internal static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private XElement _root;

        public Uri Source
        {
            get { return _source; }
            set
            {
                _source = value;
                _root = Load(value);
            }
        }
        private Uri _source;

        public object this[object key]
        {
            get
            {
                XElement entry = _root?.Elements().FirstOrDefault(e => (string)e.Attribute(Xaml + "Key") == key.ToString());
                return entry == null ? null : Create(entry);
            }
        }

        /// <summary>Reads "/Assembly;component/folder/file.xaml" from that assembly's resources.</summary>
        internal static XElement Load(Uri source)
        {
            string[] parts = source.OriginalString.TrimStart('/').Split(new[] { ";component/" }, 2, StringSplitOptions.None);
            if (parts.Length != 2)
                throw new ArgumentException("Not a component resource: " + source.OriginalString);
            Assembly assembly = Assembly.Load(parts[0]);
            XElement root = Read(assembly, parts[0] + "." + parts[1].Replace('/', '.'));
            if (root == null)
                throw new IOException("Cannot find resource " + source.OriginalString);
            return root;
        }

        /// <summary>The root of the XAML embedded under that name, or null when there is none.</summary>
        internal static XElement Read(Assembly assembly, string resourceName)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                return stream == null ? null : XDocument.Load(stream).Root;
        }

        /// <summary>Creates the element that a XAML element names, with its x:Name.</summary>
        internal static object Create(XElement element)
        {
            Type type = typeof(ResourceDictionary).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == element.Name.LocalName && t.Namespace.StartsWith("System.Windows"));
            if (type == null)
                throw new InvalidOperationException("Unknown element " + element.Name.LocalName);
            object created = Activator.CreateInstance(type);
            if (created is FrameworkElement fe)
                fe.Name = (string)element.Attribute(Xaml + "Name");
            return created;
        }
    }
}
