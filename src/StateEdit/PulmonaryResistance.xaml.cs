/*
 * Builds the PulmonaryResistance view; its constructor calls InitializeComponent to connect its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class PulmonaryResistance : StateEditView
    {
        public PulmonaryResistance()
        {
            InitializeComponent();
        }
    }
}
