/*
 * Creates the VocalSound view, connecting its XAML once in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor.StateEdit
{
    public partial class VocalSound : StateEditView
    {
        public VocalSound()
        {
            InitializeComponent();
        }
    }
}
