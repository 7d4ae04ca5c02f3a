/*
 * StateEditView subclass with no logic of its own; InitializeComponent in the constructor loads
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;

namespace VS2ThemeEditor.StateEdit
{
    public partial class OpeningBreathsCount : StateEditView
    {
        public OpeningBreathsCount()
        {
            InitializeComponent();
        }
    }
}
