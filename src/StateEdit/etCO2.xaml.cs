/*
 * etCO2 view, whose constructor only runs InitializeComponent for its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class etCO2 : StateEditView
    {
        public etCO2()
        {
            InitializeComponent();
        }
    }
}
