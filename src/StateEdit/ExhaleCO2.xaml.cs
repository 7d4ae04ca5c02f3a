/*
 * Builds the ExhaleCO2 view; its constructor connects what its XAML declares.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class ExhaleCO2 : StateEditView
    {
        public ExhaleCO2()
        {
            InitializeComponent();
        }
    }
}
