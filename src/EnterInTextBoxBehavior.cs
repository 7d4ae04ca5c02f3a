/*
 * Lets a TextBox accept an edit with Enter or undo it with Escape. On focus it stores the current
 * text and selects all of it. Enter with non-empty text, or Escape after the stored text is put
 * back, collapses the box and shows it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace VS2ThemeEditor
{
    public class EnterInTextBoxBehavior : Behavior<TextBox>
    {
        private string _prevValue;

        protected override void OnAttached()
        {
            AssociatedObject.KeyDown += OnTextBoxKeyDown;
            AssociatedObject.GotFocus += OnFocus;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.KeyDown -= OnTextBoxKeyDown;
            AssociatedObject.GotFocus -= OnFocus;
        }
        
        private void OnFocus(object sender, EventArgs e)
        {
            _prevValue = AssociatedObject.Text;
            AssociatedObject.SelectAll();
        }
        
        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Enter on an empty box does nothing, so an empty value is never accepted this way.
            if (e.Key == Key.Enter && AssociatedObject.Text.Length > 0)
                GoToNormalState();
            else if (e.Key == Key.Escape)
            {
                AssociatedObject.Text = _prevValue;
                GoToNormalState();
            }
        }

        private void GoToNormalState()
        {
            // The box always ends up visible again; only the passage through Collapsed is used
            // here.
            AssociatedObject.Visibility = Visibility.Collapsed;
            AssociatedObject.Visibility = Visibility.Visible;
        }
    }
}
