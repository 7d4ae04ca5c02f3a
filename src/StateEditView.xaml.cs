/*
 * A templated content control that cancels its StateEditViewModel when Escape is pressed inside
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VS2ThemeEditor
{
    public class StateEditView : ContentControl
    {
        public StateEditView()
        {
            // Takes its template from a style keyed by this type.
            this.DefaultStyleKey = typeof(StateEditView);
            this.KeyDown += new KeyEventHandler(OnKeyDown);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Escape)
            {
                // The view model is found through the DataContext of the template part LayoutRoot;
                // without that part or a matching DataContext, Escape does nothing.
                var root = GetTemplateChild("LayoutRoot") as Grid;
                if(root != null)
                {
                    var vm = root.DataContext as StateEditViewModel;
                    if(vm != null)
                        vm.Cancel();
                }
                
            }
        }
    }
}
