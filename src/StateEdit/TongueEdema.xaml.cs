/*
 * TongueEdema view: constructing it connects its XAML and does nothing more.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class TongueEdema : StateEditView
    {
        public TongueEdema()
        {
            InitializeComponent();
        }
    }
}
