using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using VS2ThemeEditor.PatientSystem;
using VS2ThemeEditor.PatientSystem.States;
using System.Net.NetworkInformation;
using VS2ThemeEditor.AssetManagement;

namespace VS2ThemeEditor.StateEdit
{
    public partial class LungSoundPresets : StateEditView
    {
        /// <summary>
        /// Slider names bind by convention to CurrentState properties; renaming one breaks it.
        /// </summary>
        public LungSoundPresets()
        {
            InitializeComponent();
        }

       
    }
}
