/*
 * Creates the Pulse view and connects its XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class Pulse : StateEditView
    {
        public Pulse()
        {
            InitializeComponent();
        }
    }
}
