/*
 * Runs the trigger's actions when a TextBox gets two left-button presses within 300 milliseconds,
 * then lets it keep focus with its text selected. The first press starts a one-shot timer, and the
 * tick only stops it again. A second press while the timer runs stops it, turns IsTabStop on,
 * focuses the box and invokes the actions. Outside that edit state IsTabStop is kept false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace VS2ThemeEditor
{
	public class DoubleClickTextBoxTrigger : TriggerBase<TextBox>
	{
		private readonly DispatcherTimer timer;
		private int cnt;

		public DoubleClickTextBoxTrigger()
		{
			timer = new DispatcherTimer
			        	{
			        		Interval = new TimeSpan(0, 0, 0, 0, 300)
			        	};
			timer.Tick += OnTimerTick;
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.GotFocus += AssociatedObject_GotFocus;
			AssociatedObject.LostFocus += AssociatedObject_LostFocus;
			AssociatedObject.MouseLeftButtonDown += OnMouseButtonDown;
			AssociatedObject.IsTabStop = false;
		}

		private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
		{
			// cnt counts focus losses; while IsTabStop is on, the first loss pulls focus back, the
			// next clears IsTabStop and resets cnt.
			cnt++;
			if (AssociatedObject.IsTabStop && cnt < 2)
			{
				AssociatedObject.Focus();
			}
			else
			{
				cnt = 0;
				AssociatedObject.IsTabStop = false;
			}
		}

		private void AssociatedObject_GotFocus(object sender, RoutedEventArgs e)
		{
			AssociatedObject.SelectAll();
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.GotFocus -= AssociatedObject_GotFocus;
			AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
			AssociatedObject.MouseLeftButtonDown -= OnMouseButtonDown;
			if (timer.IsEnabled)
			{
				timer.Stop();
			}
		}

		private void OnMouseButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A press with the timer idle opens the 300 ms window for a second press.
			if (!timer.IsEnabled)
			{
				timer.Start();
			}
			else
			{
				timer.Stop();
				AssociatedObject.IsTabStop = true;
				AssociatedObject.Focus();
				InvokeActions(null);
			}
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			timer.Stop();
		}
	}
}
