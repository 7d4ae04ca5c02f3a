/*
 * Creates the MuscleTone view, whose constructor just connects its declared XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class MuscleTone : StateEditView
    {
        public MuscleTone()
        {
            InitializeComponent();
        }
    }
}
