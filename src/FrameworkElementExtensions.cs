using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Helper methods which can be used on FrameworkElements.
    /// </summary>
    public static class FrameworkElementExtensions
    {
        private const int ScrollPadding = 10;

        /// <summary>
        /// Scrolls the nearest parent ScrollViewer horizontally to the element.
        /// </summary>
        /// <param name="frameworkElement">
        /// Element on which to call BringIntoView.
        /// </param>
        public static void BringIntoView(this FrameworkElement frameworkElement)
        {
            // Search for the parent scrollViewer.
            DependencyObject parent = VisualTreeHelper.GetParent(frameworkElement);
            // The first step up happens before any test, so the element's direct parent is never
            // itself taken as the ScrollViewer. If no ScrollViewer is found, nothing happens.
            while (parent != null)
            {
                // Continue search for parent.
                parent = VisualTreeHelper.GetParent(parent);

                var scrollViewer = parent as ScrollViewer;

                // If a scrollViewer was found, the usercontrol is inside a scrolling area and it is neccessary to handle extra horizontal-scolling.
                if (scrollViewer != null)
                {
                    // Only the nearest ScrollViewer found is scrolled; outer ones are left as they
                    // are.
                    BringIntoViewForScrollViewer(frameworkElement, scrollViewer);
                    return;
                }
            }
        }

        /// <summary>
        /// Scrolls the given ScrollViewer horizontally to the element.
        /// </summary>
        /// <param name="frameworkElement">
        /// Element on which to call BringIntoView.
        /// </param>
        /// <param name="scrollViewer">
        /// Provides scrolling behavior for its content.
        /// </param>
        public static void BringIntoViewForScrollViewer(this FrameworkElement frameworkElement, ScrollViewer scrollViewer)
        {
            // Calculate the position of this element in the parent.
            GeneralTransform transform = frameworkElement.TransformToVisual(scrollViewer);
            // This is the element's top-left corner in the ScrollViewer's coordinates, that is
            // relative to the part now scrolled into view. Only its X is used, so the vertical
            // offset stays unchanged.
            var position = transform.Transform(new Point(0, 0));

            // The horizontal-scrolling has to be handled.
            scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + position.X);
        }
    }
}
