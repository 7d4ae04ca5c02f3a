/*
 * Korotkoff view: construction does nothing beyond wiring its XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class Korotkoff : StateEditView
    {
        public Korotkoff()
        {
            InitializeComponent();
        }
    }
}
