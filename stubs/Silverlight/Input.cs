// Stand-in for Silverlight's System.Windows.Input: the keys and the event arguments the editor's
// handlers take.
using System;

namespace System.Windows.Input
{
    public enum Key
    {
        None,
        Enter,
        Escape
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        public KeyEventArgs(Key key) { Key = key; }
        public Key Key { get; private set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
