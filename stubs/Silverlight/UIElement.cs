// Stand-in for Silverlight's element tree in System.Windows: DependencyObject, UIElement and
// FrameworkElement with the members the editor calls, the value types and event arguments they
// use. No renderer runs here, so sizes change only when Resize is called (as the host and tests
// play a layout pass) or Height is set; Loaded is raised by a window being shown; RaiseKeyDown and
// RaiseMouseLeftButtonDown play the user.
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public class DependencyObject
    {
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public struct Size
    {
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class SizeChangedEventArgs : RoutedEventArgs
    {
        public SizeChangedEventArgs(Size previousSize, Size newSize) { PreviousSize = previousSize; NewSize = newSize; }
        public Size PreviousSize { get; private set; }
        public Size NewSize { get; private set; }
    }

    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }
        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class UIElement : DependencyObject
    {
        // The element that has the keyboard focus, if any.
        internal static UIElement Focused;

        private Visibility _visibility;

        public event KeyEventHandler KeyDown;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;
        public event MouseButtonEventHandler MouseLeftButtonDown;

        /// <summary>Collapsing the focused element takes the focus away from it.</summary>
        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                if (value == Visibility.Collapsed && Focused == this)
                    MoveFocus(null);
            }
        }

        internal static void MoveFocus(UIElement element)
        {
            UIElement previous = Focused;
            Focused = element;
            if (previous != null && previous != element && previous.LostFocus != null)
                previous.LostFocus(previous, new RoutedEventArgs());
            if (element != null && Focused == element && element.GotFocus != null)
                element.GotFocus(element, new RoutedEventArgs());
        }

        // Host and tests only: a key pressed while this element has the focus.
        public void RaiseKeyDown(Key key)
        {
            if (KeyDown != null)
                KeyDown(this, new KeyEventArgs(key));
        }

        // Host and tests only: a left-button press on this element.
        public void RaiseMouseLeftButtonDown()
        {
            if (MouseLeftButtonDown != null)
                MouseLeftButtonDown(this, new MouseButtonEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        private object _dataContext;
        private double _height = double.NaN;

        public string Name { get; set; }

        public DependencyObject Parent { get; internal set; }

        /// <summary>Inherited from the parent until it is set on this element.</summary>
        public object DataContext
        {
            get { return _dataContext ?? (Parent is FrameworkElement parent ? parent.DataContext : null); }
            set { _dataContext = value; }
        }

        public double ActualWidth { get; private set; }

        public double ActualHeight { get; private set; }

        /// <summary>Setting a height lays the element out again at that height.</summary>
        public double Height
        {
            get { return _height; }
            set
            {
                _height = value;
                Resize(ActualWidth, value);
            }
        }

        public event SizeChangedEventHandler SizeChanged;

        public event RoutedEventHandler Loaded;

        internal void RaiseLoaded()
        {
            if (Loaded != null)
                Loaded(this, new RoutedEventArgs());
        }

        /// <summary>
        /// No layout runs here, so every element sits at its parent's origin and the transform
        /// between two elements is no move at all.
        /// </summary>
        public GeneralTransform TransformToVisual(UIElement visual)
        {
            return new GeneralTransform();
        }

        // Host and tests only: a layout pass giving the element this size; SizeChanged is raised
        // when the size differs from the last one.
        public void Resize(double width, double height)
        {
            Size previous = new Size(ActualWidth, ActualHeight);
            if (previous.Width == width && previous.Height == height)
                return;
            ActualWidth = width;
            ActualHeight = height;
            if (SizeChanged != null)
                SizeChanged(this, new SizeChangedEventArgs(previous, new Size(width, height)));
        }
    }
}
