// Stand-in for Silverlight's System.Windows.Controls (and the ChildWindow of its SDK): the controls
// the editor uses, with the members it calls. Nothing is drawn: InitializeComponent, which the
// XAML compiler generates in Silverlight, only connects the events that the root of the view's
// XAML names to the view's methods of those names; a window raises Loaded, on itself and on its
// content, when it is shown. ChildWindow.OpenWindows and ListBox.ContainerFromItem let the host
// and tests see what is shown and reach an item's element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsTabStop { get; set; } = true;

        /// <summary>Only a control that is a tab stop can take the focus.</summary>
        public bool Focus()
        {
            if (!IsTabStop)
                return false;
            MoveFocus(this);
            return true;
        }

        // The root of each embedded XAML by its x:Class, read once per assembly.
        private static readonly Dictionary<Assembly, Dictionary<string, XElement>> _classRoots = new Dictionary<Assembly, Dictionary<string, XElement>>();

        /// <summary>
        /// Connects each attribute of the root of the XAML whose x:Class is this type that names an
        /// event of the type to this instance's method of that name, as the generated method does.
        /// </summary>
        protected void InitializeComponent()
        {
            Type type = GetType();
            XElement root;
            if (!ClassRoots(type.Assembly).TryGetValue(type.FullName, out root))
                return;
            foreach (XAttribute attribute in root.Attributes().Where(a => a.Name.Namespace == XNamespace.None))
            {
                EventInfo handled = type.GetEvent(attribute.Name.LocalName);
                if (handled == null)
                    continue;
                MethodInfo handler = type.GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                handled.AddEventHandler(this, Delegate.CreateDelegate(handled.EventHandlerType, this, handler));
            }
        }

        private static Dictionary<string, XElement> ClassRoots(Assembly assembly)
        {
            Dictionary<string, XElement> roots;
            if (_classRoots.TryGetValue(assembly, out roots))
                return roots;
            roots = new Dictionary<string, XElement>();
            foreach (string name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml")))
            {
                XElement root = ResourceDictionary.Read(assembly, name);
                string className = (string)root.Attribute(ResourceDictionary.Xaml + "Class");
                if (className != null)
                    roots[className] = root;
            }
            _classRoots[assembly] = roots;
            return roots;
        }
    }

    public class ContentControl : Control
    {
        private object _content;
        private readonly Dictionary<string, DependencyObject> _templateParts = new Dictionary<string, DependencyObject>();

        public object Content
        {
            get { return _content; }
            set
            {
                _content = value;
                if (value is FrameworkElement element)
                    element.Parent = this;
            }
        }

        protected object DefaultStyleKey { get; set; }

        /// <summary>
        /// The named part of the template that Themes/Generic.xaml, in the assembly of the default
        /// style key, gives this control's type; null when the template has no such part.
        /// </summary>
        protected DependencyObject GetTemplateChild(string childName)
        {
            if (_templateParts.TryGetValue(childName, out DependencyObject part))
                return part;
            Type key = DefaultStyleKey as Type;
            if (key == null)
                return null;
            XElement generic = ResourceDictionary.Load(new Uri("/" + key.Assembly.GetName().Name + ";component/Themes/Generic.xaml", UriKind.Relative));
            XElement style = generic.Elements().FirstOrDefault(e => e.Name.LocalName == "Style"
                && ((string)e.Attribute("TargetType") ?? "").Split(':').Last() == key.Name);
            XElement named = style?.Descendants().FirstOrDefault(e => (string)e.Attribute(ResourceDictionary.Xaml + "Name") == childName);
            if (named == null)
                return null;
            part = (DependencyObject)ResourceDictionary.Create(named);
            if (part is FrameworkElement element)
                element.Parent = this;
            _templateParts[childName] = part;
            return part;
        }
    }

    public class UserControl : Control
    {
    }

    public class ChildWindow : ContentControl
    {
        private static readonly List<ChildWindow> _openWindows = new List<ChildWindow>();

        // Host and tests only: the windows shown and not closed yet, the newest last.
        public static IReadOnlyList<ChildWindow> OpenWindows { get { return _openWindows; } }

        // Set by the window manager on a window that it made around a view.
        internal bool IsGenerated { get; set; }

        public bool HasCloseButton { get; set; } = true;

        public object Title { get; set; }

        public event EventHandler Closed;

        /// <summary>Showing the window loads it and its content.</summary>
        public void Show()
        {
            _openWindows.Add(this);
            RaiseLoaded();
            if (Content is FrameworkElement content)
                content.RaiseLoaded();
        }

        public void Close()
        {
            if (!_openWindows.Remove(this))
                return;
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }
    }

    public class Grid : FrameworkElement
    {
    }

    public class ListBox : Control
    {
        private IEnumerable _itemsSource;
        private object _selectedItem;

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (_itemsSource is INotifyCollectionChanged old)
                    old.CollectionChanged -= OnItemsChanged;
                _itemsSource = value;
                if (value is INotifyCollectionChanged changing)
                    changing.CollectionChanged += OnItemsChanged;
                OnItemsChanged(this, null);
            }
        }

        public IList<object> Items
        {
            get { return _itemsSource == null ? new List<object>() : _itemsSource.Cast<object>().ToList(); }
        }

        /// <summary>Only an item of the list can be selected; anything else clears the selection.</summary>
        public object SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = Items.Contains(value) ? value : null; }
        }

        public int SelectedIndex
        {
            get { return _selectedItem == null ? -1 : Items.IndexOf(_selectedItem); }
            set
            {
                IList<object> items = Items;
                _selectedItem = value >= 0 && value < items.Count ? items[value] : null;
            }
        }

        // Host and tests only: the element that shows this item inside the list.
        public FrameworkElement ContainerFromItem(object item)
        {
            ContentControl container = new ContentControl { DataContext = item };
            container.Parent = this;
            return container;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A selected item that left the list is no longer selected.
            if (_selectedItem != null && !Items.Contains(_selectedItem))
                _selectedItem = null;
        }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = string.Empty;

        public string SelectedText { get; private set; } = string.Empty;

        public void SelectAll()
        {
            SelectedText = Text;
        }
    }

    public class TextBlock : FrameworkElement
    {
        // No renderer measures glyphs here: every character advances the same width.
        private const double CharacterAdvance = 7;
        private const double LineHeight = 16;
        private string _text = string.Empty;

        public FontFamily FontFamily { get; set; }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                Resize(_text.Length * CharacterAdvance, LineHeight);
            }
        }
    }

    public class Slider : RangeBase
    {
        public Slider()
        {
            Maximum = 10;
        }
    }

    public class ScrollViewer : ContentControl
    {
        public double HorizontalOffset { get; private set; }

        public void ScrollToHorizontalOffset(double offset)
        {
            HorizontalOffset = offset;
        }
    }

    /// <summary>
    /// Stands in for the audio device as well: Play prints the format and the length that the
    /// source reports.
    /// </summary>
    public class MediaElement : FrameworkElement
    {
        private MediaStreamSource _source;

        public void SetSource(MediaStreamSource mediaStreamSource)
        {
            _source = mediaStreamSource;
        }

        public void Play()
        {
            if (_source == null)
                return;
            Console.WriteLine("play: " + _source.DescribeFormat() + ", "
                + _source.Duration.TotalSeconds.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " s");
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class RangeBase : Control
    {
        private double _value;

        public double Minimum { get; set; }

        public double Maximum { get; set; } = 1;

        public double SmallChange { get; set; } = 0.1;

        /// <summary>Kept between Minimum and Maximum; a change raises ValueChanged.</summary>
        public double Value
        {
            get { return _value; }
            set
            {
                double old = _value;
                _value = Math.Max(Minimum, Math.Min(Maximum, value));
                if (old != _value && ValueChanged != null)
                    ValueChanged(this, new RoutedPropertyChangedEventArgs<double>(old, _value));
            }
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
    }
}
