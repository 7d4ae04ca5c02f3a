/*
 * A StateEditView subclass whose only code is a constructor that calls InitializeComponent on the
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;

namespace VS2ThemeEditor.StateEdit
{
    public partial class LungSoundPresets : StateEditView
    {
        public LungSoundPresets()
        {
            InitializeComponent();
        }

       
    }
}
