using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class BehaviorTests
    {
        /// <summary>
        /// Counts its invocations, so a test can see how many times the trigger ran its Actions.
        /// </summary>
        class Counter : TriggerAction
        {
            public int Count;
            public override void Invoke(object parameter) { Count++; }
        }

        [Fact]
        public void EnterWithTextEndsEditingAndEscapeRestoresTheTextFromFocusTime()
        {
            TextBox box = new TextBox { Text = "old" };
            int lost = 0;
            box.LostFocus += (s, e) => lost++;
            EnterInTextBoxBehavior behavior = new EnterInTextBoxBehavior();
            behavior.Attach(box);

            // Focusing is expected to select the whole text, and the text held at this moment is
            // what Escape brings back later.
            box.Focus();
            Assert.Equal("old", box.SelectedText);
            box.Text = "new";
            // Escape both restores the text and ends editing with exactly one focus loss, and the
            // box stays visible.
            box.RaiseKeyDown(Key.Escape);
            Assert.Equal("old", box.Text);
            Assert.Equal(1, lost);
            Assert.Equal(Visibility.Visible, box.Visibility);

            box.Focus();
            // Enter on an empty box does not end editing, so the loss count stays at 1 until text
            // is typed.
            box.Text = "";
            box.RaiseKeyDown(Key.Enter);
            Assert.Equal(1, lost);
            box.Text = "typed";
            box.RaiseKeyDown(Key.Enter);
            Assert.Equal("typed", box.Text);
            Assert.Equal(2, lost);

            // Once the behaviour is detached, Escape leaves the typed text as it is.
            behavior.Detach();
            box.RaiseKeyDown(Key.Escape);
            Assert.Equal("typed", box.Text);
        }

        [Fact]
        public void TwoPressesWithin300MsInvokeTheActionsAndLetTheBoxTakeFocus()
        {
            TextBox box = new TextBox { Text = "name" }, other = new TextBox();
            int got = 0;
            box.GotFocus += (s, e) => got++;
            Counter counter = new Counter();
            DoubleClickTextBoxTrigger trigger = new DoubleClickTextBoxTrigger();
            trigger.Actions.Add(counter);
            trigger.Attach(box);
            // Before any double press, the box cannot take focus by tabbing.
            Assert.False(box.IsTabStop);

            box.RaiseMouseLeftButtonDown();
            // 350 ms is past the 300 ms window, so the next press starts a new pair instead of
            // completing this one.
            Thread.Sleep(350);
            Editor.Idle();
            box.RaiseMouseLeftButtonDown();
            Assert.Equal(0, counter.Count);
            // This press comes within 300 ms of the last one, so the actions run once, the box
            // becomes a tab stop and its text is selected.
            box.RaiseMouseLeftButtonDown();
            Assert.Equal(1, counter.Count);
            Assert.True(box.IsTabStop);
            Assert.Equal("name", box.SelectedText);
            // A press right after a completed pair does not fire the actions again.
            box.RaiseMouseLeftButtonDown();
            Assert.Equal(1, counter.Count);

            // The first focus loss pulls the focus back; the second ends editing.
            other.Focus();
            // Two focus gains in all: the one from the double press, and the pull-back.
            Assert.Equal(2, got);
            Assert.True(box.IsTabStop);
            other.Focus();
            Assert.Equal(2, got);
            Assert.False(box.IsTabStop);
        }

        [Fact]
        public void SliderSnapsDownToTheGridFromMinimumAndOnlyRoundsTheEnds()
        {
            // The grid starts at Minimum 2 and steps by SmallChange 5. For 13, (13 − 2) / 5 = 2.2
            // floors to 2 steps, giving 12. For 96, 18.8 floors to 18, giving 92 rather than
            // Maximum. Only 200, beyond Maximum, lands on 98, which is off the grid.
            Slider slider = new Slider { Minimum = 2, Maximum = 98, SmallChange = 5 };
            SnappingSlider behavior = new SnappingSlider();
            behavior.Attach(slider);
            slider.Value = 13;
            Assert.Equal(12, slider.Value);
            slider.Value = 200;
            Assert.Equal(98, slider.Value);
            slider.Value = 96;
            Assert.Equal(92, slider.Value);

            // After Detach, values are no longer snapped.
            behavior.Detach();
            slider.Value = 13;
            Assert.Equal(13, slider.Value);
        }

        [Fact]
        public void HeightFollowsWidth()
        {
            Grid grid = new Grid();
            UniformScaleTrigger trigger = new UniformScaleTrigger();
            trigger.Attach(grid);
            grid.Resize(120, 40);
            Assert.Equal(120, grid.ActualHeight);
            Assert.Equal(120, grid.Height);

            // Once detached, a resize keeps the height it is given.
            trigger.Detach();
            grid.Resize(50, 40);
            Assert.Equal(40, grid.ActualHeight);
        }
    }
}
