/*
 * Creates the Temp view, whose constructor just runs InitializeComponent once.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class Temp : StateEditView
    {
        public Temp()
        {
            InitializeComponent();
        }
    }
}
