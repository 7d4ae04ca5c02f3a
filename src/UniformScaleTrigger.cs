/*
 * Keeps its element square by setting Height to the current ActualWidth each time the element's
 * size changes.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace VS2ThemeEditor
{
	public class UniformScaleTrigger :TriggerBase<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SizeChanged += new SizeChangedEventHandler(AssociatedObject_SizeChanged);
        }

        private void AssociatedObject_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AssociatedObject.Height = AssociatedObject.ActualWidth;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in OnAttached.
            AssociatedObject.SizeChanged -= new SizeChangedEventHandler(AssociatedObject_SizeChanged);
        }
    }
}
