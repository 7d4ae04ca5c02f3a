/*
 * SpO2 view; its constructor only connects its XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class SpO2 : StateEditView
    {
        public SpO2()
        {
            InitializeComponent();
        }
    }
}
