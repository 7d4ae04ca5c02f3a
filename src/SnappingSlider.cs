/*
 * Adds a behavior to a WPF Slider that rounds every value change down to a whole multiple of
 * SmallChange, counted from Minimum. It subscribes to ValueChanged when attached and unsubscribes
 * when detaching.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace VS2ThemeEditor
{
    public class SnappingSlider : Behavior<Slider>
    {
        public SnappingSlider()
            : base()
        { }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.ValueChanged += new RoutedPropertyChangedEventHandler<double>(AssociatedObject_ValueChanged);
        }


        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Removing a new delegate still works, because delegates that point to the same method
            // on the same instance are equal.
            this.AssociatedObject.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(AssociatedObject_ValueChanged);
        }

        void AssociatedObject_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (e.NewValue != this.AssociatedObject.Maximum &&
                e.NewValue != this.AssociatedObject.Minimum)
            {
                // Example: with Minimum 0, SmallChange 5 and a new value of 12.7, the step count
                // is floor(2.54) = 2, and the slider value becomes 10. Setting Value raises
                // ValueChanged again, and that second pass computes the same number, so it settles
                // there.
                double snapped = Math.Floor((e.NewValue - this.AssociatedObject.Minimum) / this.AssociatedObject.SmallChange);
                snapped = (snapped * this.AssociatedObject.SmallChange) + this.AssociatedObject.Minimum;
                this.AssociatedObject.Value = Math.Round(snapped);
            }
            else
            {
                // Values exactly at Minimum or Maximum are only rounded and not floored to a step,
                // so the slider can still reach a Maximum that is not on the step grid.
                this.AssociatedObject.Value = Math.Round(e.NewValue);
            }
        }

    }
}
