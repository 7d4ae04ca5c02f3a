// Stand-in for Silverlight's System.Windows.Media: the visual tree's parent walk, fonts, the
// transform between elements and the base of media stream sources, which here reports its format
// and length to the MediaElement that opens it.
using System;

namespace System.Windows.Media
{
    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference)
        {
            return (reference as FrameworkElement)?.Parent;
        }
    }

    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; private set; }
    }

    /// <summary>Without layout no element is moved against another, so points map to themselves.</summary>
    public class GeneralTransform
    {
        public Point Transform(Point point)
        {
            return point;
        }
    }

    public abstract class MediaStreamSource
    {
        // What the source tells the element that opens it: its format, and how long it plays.
        internal abstract string DescribeFormat();

        internal abstract TimeSpan Duration { get; }
    }
}
