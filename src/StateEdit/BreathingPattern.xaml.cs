/*
 * Code-behind for a StateEditView; the constructor only runs InitializeComponent on the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class BreathingPattern : StateEditView
    {
        public BreathingPattern()
        {
            InitializeComponent();
        }
    }
}
