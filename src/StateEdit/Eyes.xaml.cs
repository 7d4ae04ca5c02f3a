/*
 * Code-behind for a StateEditView; the constructor does nothing beyond calling
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;

namespace VS2ThemeEditor.StateEdit
{
    public partial class Eyes : StateEditView
    {
        public Eyes()
        {
            InitializeComponent();
        }
    }
}
